// Stand-ins for Plugin.Messaging (the phone dialer) and Plugin.LatestVersion (the app
// store's version check), which no registry serves: the phone's log shows the call and the store.
using System;
using System.Threading.Tasks;
using Android;
using Xamarin.Essentials;

namespace Plugin.Messaging
{
    public class PhoneDialer
    {
        /// <summary>The device is a phone.</summary>
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number) => Phone.Log.Add("calling " + number);
    }

    public class CrossMessaging
    {
        public static CrossMessaging Current { get; } = new CrossMessaging();

        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
    }
}

namespace Plugin.LatestVersion
{
    public class StoreVersionCheck
    {
        /// <summary>Compares the installed version with the one the store publishes (STORE_VERSION); unset, the store can't be reached.</summary>
        public Task<bool> IsUsingLatestVersion()
        {
            var store = Environment.GetEnvironmentVariable("STORE_VERSION") ?? throw new InvalidOperationException("the store can't be reached");
            return Task.FromResult(new Version(AppInfo.VersionString) >= new Version(store));
        }

        public Task OpenAppInStore()
        {
            Phone.Log.Add($"store page of {AppInfo.PackageName} opened");
            return Task.CompletedTask;
        }
    }

    public static class CrossLatestVersion
    {
        public static StoreVersionCheck Current { get; } = new StoreVersionCheck();
    }
}
