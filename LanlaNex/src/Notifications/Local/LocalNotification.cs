/*
 * Builds a notification's title and message from application resources keyed by the current UI
 * language. If either lookup throws, both texts fall back to the English resource entries.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanlaNex.Notifications.Local
{
    internal class LocalNotification
    {
        #region Properties

        public string Title { get; }

        public string Message { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so outside code gets instances only through Build.
        /// </summary>
        private LocalNotification(string title, string message)
        {
            this.Title = title;
            this.Message = message;
        }

        #endregion

        #region Public methods

        public static LocalNotification Build()
        {
            // The two-letter language code is upper-cased, so a French UI gives "FR" and the keys
            // become LocalNotificationTitleFR and LocalNotificationMessageFR.
            string cultureIso = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();

            string title;
            string message;

            try
            {
                title = Application.Current.Resources[$"LocalNotificationTitle{cultureIso}"].ToString();
                message = Application.Current.Resources[$"LocalNotificationMessage{cultureIso}"].ToString();
            }
            catch
            {
                // This runs when either localized lookup throws, for example on a missing key. The
                // title is replaced too, so both texts always come from one language. If the EN
                // entries are also absent, the exception escapes Build.
                title = Application.Current.Resources["LocalNotificationTitleEN"].ToString();
                message = Application.Current.Resources["LocalNotificationMessageEN"].ToString();
            }

            return new LocalNotification(title, message);
        }

        #endregion
    }
}
