/*
 * Reports the device's status bar height from platform-specific code.
 */
namespace LanlaNex.PlatformInterfaces
{
    public interface IStatusBar
    {
        int GetHeight();
    }
}
