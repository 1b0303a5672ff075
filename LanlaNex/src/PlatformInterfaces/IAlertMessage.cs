namespace LanlaNex.PlatformInterfaces
{
    /// <summary>
    /// Presents alert messages to the user.
    /// </summary>
    public interface IAlertMessage
    {
        /// <summary>
        /// Implemented per platform. The message is the text shown to the user.
        /// </summary>
        void Show(string message);
    }
}
