/*
 * Receives Firebase messaging events for the app and is not exported to other apps. OnNewToken
 * forwards each new registration token to SendRegistrationToServer.
 */
using Android.App;
using Firebase.Messaging;

namespace LanlaNex.Droid.Notifications
{
    [Service(Exported = false, Name = "com.alsatra.SelmeViaFirebaseMessagingService")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class SelmeViaFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            SendRegistrationToServer(token);
        }

        private void SendRegistrationToServer(string token) { }
    }
}
