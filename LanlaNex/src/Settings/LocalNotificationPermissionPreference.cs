/*
 * Stores a boolean local-notification permission flag in platform preferences, with false as the
 * default until it is set.
 */
using Xamarin.Essentials;

namespace LanlaNex.Settings
{
    public static class LocalNotificationPermissionPreference
    {
        private const string key = "local_notifications_permission_preference";
        private const bool defaultValue = false;

        public static bool Get()
        {
            return Preferences.Get(key, defaultValue);
        }

        public static void Set(bool value)
        {
            Preferences.Set(key, value);
        }

        /// <summary>
        /// Reads and then writes, so a flag that was never set becomes true on the first toggle.
        /// </summary>
        public static void Toggle()
        {
            Preferences.Set(key, !Get());
        }
    }
}
