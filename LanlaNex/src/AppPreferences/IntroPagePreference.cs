using Xamarin.Essentials;

namespace LanlaNex.AppPreferences
{
    /// <summary>
    /// Manages the preference of showing the intro page.
    /// This is useful for when a user already knows how to use the app,
    /// and does not need to see the intro page anymore.
    /// </summary>
    public static class IntroPagePreference
    {
        /// <summary>
        /// Changing this key makes stored choices unreachable, so every user would see the intro
        /// page again.
        /// </summary>
        private static readonly string showIntroPageKey = "show_intro_page_key";
        /// <summary>
        /// Used while nothing is stored yet, so a fresh install shows the intro page.
        /// </summary>
        private static readonly bool showIntroPageDefaultValue = true;

        /// <summary>
        /// Checks local preferences to see if the intro page should be shown to the user.
        /// </summary>
        /// <returns><c>true</c> if the intro page should be shown, <c>false</c> otherwise.</returns>
        public static bool ShouldShowIntroPage()
        {
            return Preferences.Get(showIntroPageKey, showIntroPageDefaultValue);
        }

        /// <summary>
        /// Sets whether or not the intro page should be displayed 
        /// </summary>
        /// <param name="show">If set to <c>true</c> show intro page.</param>
        public static void SetShowIntroPage(bool show)
        {
            // Stored in platform preferences, so the choice survives restarts until it is changed
            // or the app data is cleared.
            Preferences.Set(showIntroPageKey, show);
        }
    }
}
