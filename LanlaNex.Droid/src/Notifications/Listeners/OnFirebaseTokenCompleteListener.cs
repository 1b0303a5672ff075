/*
 * Receives the outcome of the token request made by Enable and returns early when the task failed.
 */
using Android.Gms.Tasks;

namespace LanlaNex.Droid.Notifications.Listeners
{
    public class OnFirebaseTokenCompleteListener : Java.Lang.Object, IOnCompleteListener
    {
        public void OnComplete(Task task)
        {
            if (!task.IsSuccessful) return;

            var token = task.Result.ToString();
        }
    }
}
