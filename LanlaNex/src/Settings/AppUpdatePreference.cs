/*
 * Persists a single version string in the platform preferences store under one fixed key.
 */
using Xamarin.Essentials;

namespace LanlaNex.Settings
{
    public static class AppUpdatePreference
    {
        #region Constants

        private static readonly string appUpdateKey = "app_update_key";
        private static readonly string appUpdateDefaultValue = string.Empty;

        #endregion

        #region Public methods

        /// <summary>
        /// Returns an empty string when no version has been stored yet.
        /// </summary>
        public static string Get()
        {
            return Preferences.Get(appUpdateKey, appUpdateDefaultValue);
        }

        public static void Set(string version)
        {
            Preferences.Set(appUpdateKey, version);
        }

        #endregion
    }
}
