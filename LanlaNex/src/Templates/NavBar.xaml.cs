/*
 * Builds a bottom navigation bar from StackLayouts declared in XAML, and puts an SVG icon at child
 * index 0 of each one, ahead of its label. Items 1 to 3 share one tap handler. It recolors the
 * tapped item as highlighted and points the page's web view at that item's URL. Item 4 opens the
 * settings page, and items 0 and 4 are hidden after setup. HighlightedNavItem holds whichever item
 * is highlighted.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.HybridWebView.Shared;
using static LanlaNex.Models.NavBarItem;

using LanlaNex.CustomViews;
using LanlaNex.Models;
using LanlaNex.URLs;
using LanlaNex.Views;

namespace LanlaNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavBar : ContentView
    {
        public StackLayout HighlightedNavItem { get; private set; }

        /// <summary>
        /// These colors are read from the application resources each time a NavBar is created, so
        /// these keys must already hold Color values by then.
        /// </summary>
        private readonly Color navBarTextColor = (Color)Application.Current.Resources["NavBarTextColor"];
        private readonly Color navBarTextColorHighlighted = (Color)Application.Current.Resources["NavBarTextColorHighlighted"];
        private readonly Color navBarImageColor = (Color)Application.Current.Resources["NavBarImageColor"];
        private readonly Color navBarImageColorHighlighted = (Color)Application.Current.Resources["NavBarImageColorHighlighted"];

        /// <summary>
        /// Each icon is kept in a field so ResetNavItems can recolor it directly without walking
        /// the layouts.
        /// </summary>
        private readonly NavItemIcon homeSvgImage = new NavItemIcon("home.svg", 20, new Thickness(0, 10, 0, 0));
        private readonly NavItemIcon resortsSvgImage = new NavItemIcon("resort.svg", 20, new Thickness(0, 10, 0, 0));
        private readonly NavItemIcon menuSvgImage = new NavItemIcon("menu.svg", 20, new Thickness(0, 10, 0, 0));
        private readonly NavItemIcon settingsSvgImage = new NavItemIcon("settings.svg", 15, new Thickness(0, 10, 0, 0));

        public NavBar()
        {
            InitializeComponent();

            // The icons must be inserted before any tap is handled, because highlighting reads
            // Children[0] as the icon and Children[1] as the label.
            InitializeNavItems();
            InitializeSettingsItem();
            InitializeEvents();

            navItem0.IsVisible = false;
            navItem4.IsVisible = false;
        }

        private void NavItem_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = sender as StackLayout;
            HighlightNavItem(stackLayout);
            ChangeURL(stackLayout);
        }

        private void SettingsStackLayout_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NavigationPage(new SettingsPage()));
        }

        public void HighlightNavItem(int index)
        {
            // The index is shifted by one before lookup, so index 0 selects the second StackLayout
            // child of navItemParent.
            HighlightNavItem(GetNavBarItem(index + 1));
        }

        public void HighlightNavItem(StackLayout navItem)
        {
            // Clearing the highlight from items 1 to 3 first leaves only the new item in
            // highlighted colors.
            ResetNavItems();

            HighlightedNavItem = navItem;

            // This relies on InitializeNavItems having put the icon first, which pushes the XAML
            // label to position 1.
            NavItemIcon navItemIcon = navItem.Children[0] as NavItemIcon;
            Label navItemLabel = navItem.Children[1] as Label;

            navItemIcon.ChangeColor(navBarImageColorHighlighted.ToHex());
            navItemLabel.TextColor = navBarTextColorHighlighted;
        }

        public StackLayout GetNavBarItem(int index)
        {
            // Children that are not StackLayouts are skipped, so the index counts StackLayouts
            // only, and an index past the last one throws.
            return navItemParent.Children.OfType<StackLayout>().ToList()[index];
        }

        private void ResetNavItems()
        {
            homeSvgImage.ChangeColor(navBarImageColor.ToHex());
            resortsSvgImage.ChangeColor(navBarImageColor.ToHex());
            menuSvgImage.ChangeColor(navBarImageColor.ToHex());

            navItem1Text.TextColor = navBarTextColor;
            navItem2Text.TextColor = navBarTextColor;
            navItem3Text.TextColor = navBarTextColor;

            HighlightedNavItem = null;
        }

        private void ChangeURL(StackLayout navItem)
        {
            // The web view container is found by name through the parent, and its first child is
            // used; if that child is neither web view type, the URL is computed but not applied.
            View currentView = (Parent?.FindByName("webViewParentStackLayout") as StackLayout).Children[0];
            string url = URL.WithDirectory(IndexPage.BaseURL, GetURL(navItem));

            // For the Resort entry, a URL on the selmevia subdomain is replaced with the
            // site root.
            if (navItem == navItem2 && URL.IsTicketsToursSubdomain(url))
            {
                url = URL.WithDirectory(IndexPage.BaseURL, "/");
            }

            if (currentView is HybridWebViewControl hybridWebViewControl)
            {
                hybridWebViewControl.Source = url;
            }
            else if (currentView is WebView webView)
            {
                webView.Source = url;
            }
        }

        private void InitializeNavItems()
        {
            navItem1.Children.Insert(0, homeSvgImage);
            navItem2.Children.Insert(0, resortsSvgImage);
            navItem3.Children.Insert(0, menuSvgImage);
            navItem4.Children.Insert(0, settingsSvgImage);
        }

        private void InitializeSettingsItem()
        {
            settingsSvgImage.ChangeColor(navBarImageColor.ToHex());

            // The right margin is 15 on Android and 25 on every other platform.
            navItem4.Children[0].Margin = new Thickness(0, 10, Device.RuntimePlatform == "Android" ? 15 : 25, 15);

            TapGestureRecognizer navItem4TapGestureRecognizer = new TapGestureRecognizer();
            navItem4TapGestureRecognizer.Tapped += SettingsStackLayout_Tapped;
            navItem4.GestureRecognizers.Add(navItem4TapGestureRecognizer);
        }

        private void InitializeEvents()
        {
            // One recognizer serves all three items, and the sender tells NavItem_Tapped which
            // item was tapped.
            TapGestureRecognizer navItem_TapGestureRecognizer = new TapGestureRecognizer();
            navItem_TapGestureRecognizer.Tapped += NavItem_Tapped;

            navItem1.GestureRecognizers.Add(navItem_TapGestureRecognizer);
            navItem2.GestureRecognizers.Add(navItem_TapGestureRecognizer);
            navItem3.GestureRecognizers.Add(navItem_TapGestureRecognizer);
        }
    }
}
