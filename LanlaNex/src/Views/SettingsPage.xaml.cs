/*
 * Backs a settings page where tapping the notifications row or its checkbox turns platform
 * notifications on or off, with the checkbox's initial state read from a stored preference and
 * each change saved back.
 */
using System;
using System.Linq;
using LanlaNex.PlatformInterfaces;
using LanlaNex.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaNex.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SettingsPage : ContentPage
  {
    public SettingsPage ()
    {
      InitializeComponent ();

      NavigationPage.SetHasNavigationBar (this, false);

      var listItemTapGestureRecognizer = new TapGestureRecognizer ();
      listItemTapGestureRecognizer.Tapped += SettingsItem_Tapped;
      notificationsItem.GestureRecognizers.Add (listItemTapGestureRecognizer);

      notificationsCheckBox.IsChecked = NotificationPermissionPreference.Get ();
      // Subscribing only after the initial IsChecked is set keeps page load from calling the
      // platform toggle or rewriting the preference.
      notificationsCheckBox.CheckedChanged += NotificationsCheckBox_CheckedChanged;
    }

    void SettingsItem_Tapped (object sender, EventArgs e)
    {
      // The sender is the row the recognizer is attached to; its first child must be a Grid
      // holding a CheckBox, or First throws. Flipping IsChecked raises CheckedChanged, so the
      // checkbox handler does the actual work.
      var checkBox = ((sender as StackLayout).Children [0] as Grid).Children.OfType<CheckBox> ().First ();
      checkBox.IsChecked = !checkBox.IsChecked;
    }

    void NotificationsCheckBox_CheckedChanged (object sender, CheckedChangedEventArgs e)
    {
      // The new state is written to NotificationCheckBoxPreference, while the constructor reads
      // NotificationPermissionPreference.
      if ((sender as CheckBox).IsChecked)
      {
        DependencyService.Register<INotificationToggle> ();
        DependencyService.Get<INotificationToggle> ().TurnOnNotifications ();

        NotificationCheckBoxPreference.Set (true);
      }
      else
      {
        DependencyService.Register<INotificationToggle> ();
        DependencyService.Get<INotificationToggle> ().TurnOffNotifications ();

        NotificationCheckBoxPreference.Set (false);
      }
    }
  }
}
