/*
 * Starts a phone call through the Messaging plugin's dialer, doing nothing when the device reports
 * it cannot place calls.
 */
using Plugin.Messaging;

namespace LanlaNex.Phone
{
    public static class PhoneDialer
    {
        public static void MakePhoneCall(string phoneNumber)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;

            if (phoneDialer.CanMakePhoneCall)
            {
                phoneDialer.MakePhoneCall(phoneNumber);
            }
        }
    }
}
