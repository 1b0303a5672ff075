/*
 * Keeps the notifications check-box state as a persisted boolean that reads false until it is
 * first written.
 */
using Xamarin.Essentials;

namespace LanlaNex.Settings
{
    public static class NotificationCheckBoxPreference
    {
        private const string key = "notifications_check_box_preference";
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
        /// Flips the stored value; if nothing is saved yet, the result is true.
        /// </summary>
        public static void Toggle()
        {
            Preferences.Set(key, !Get());
        }
    }
}
