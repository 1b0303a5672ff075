/*
 * Lets shared code switch notifications on or off and query their state.
 */
namespace LanlaNex.PlatformInterfaces
{
    public interface INotificationToggle
    {
        void TurnOnNotifications();
        void TurnOffNotifications();
        bool AreNotificationsEnabled();
    }
}
