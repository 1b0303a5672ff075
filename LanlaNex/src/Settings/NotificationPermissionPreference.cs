/*
 * Persists the notifications permission flag under its own preferences key, separate from the
 * local-notification flag, with false as the default.
 */
using Xamarin.Essentials;

namespace LanlaNex.Settings
{
    public static class NotificationPermissionPreference
    {
        private const string key = "notifications_permission_preference";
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
        /// Inverts the current value, treating an unset key as false.
        /// </summary>
        public static void Toggle()
        {
            Preferences.Set(key, !Get());
        }
    }
}
