// The start (no Android device here): a console phone with the app installed. It launches the
// app's launcher activity as Android does, prints the screen as text, then reads one command a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android;
using Android.Content;
using Plugin.HybridWebView.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

Run(() => Phone.Launch(Assembly.Load("LanlaNexDroid"), args.FirstOrDefault()));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Trim().Split(' ', 2);
    var argument = words.Length > 1 ? words[1].Trim() : "";
    Run(() =>
    {
        switch (words[0])
        {
            case "tap": Tap(argument); break;
            case "swipe": Swipe(int.Parse(argument)); break;
            case "open": Open(argument); break;
            case "back": Back(); break;
            case "link": Phone.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(argument))); break;
            case "allow":
            case "deny":
                if (Phone.Prompt == null) Console.WriteLine("no permission prompt is waiting");
                else Phone.Answer(words[0] == "allow");
                break;
            case "wait": Phone.Wait(TimeSpan.FromDays(double.Parse(argument))); break;
            default: Console.WriteLine($"unknown command: {line.Trim()} (tap NAME, swipe N, open URL, back, link URL, allow, deny, wait DAYS, quit)"); break;
        }
    });
}

/// Runs one input, lets the main thread catch up, then prints the screen.
static void Run(Action input)
{
    try
    {
        input();
        Phone.Drain();
    }
    catch (Exception e)
    {
        Console.WriteLine($"error: {e.GetBaseException().Message}");
    }
    PrintScreen();
}

static Page ShownPage()
{
    Page page = (Phone.Top as FormsAppCompatActivity)?.App?.MainPage;
    while (page is NavigationPage navigation) page = navigation.CurrentPage;
    return page;
}

/// The visible elements that have a name, and the web views.
static IEnumerable<Element> OnScreen(Element element)
{
    if (element is VisualElement visual && !visual.IsVisible) yield break;
    if (!string.IsNullOrEmpty(element.StyleId) || element is HybridWebViewControl) yield return element;
    foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(OnScreen)) yield return child;
}

static IEnumerable<Element> Elements() => ShownPage() is Page page ? OnScreen(page) : Enumerable.Empty<Element>();

static void PrintScreen()
{
    var top = Phone.Top;
    Console.WriteLine(top == null ? "== home screen (the app is closed)" : $"== {top.GetType().Name}{(ShownPage() is Page p ? " · " + p.GetType().Name : "")}");
    foreach (var element in Elements())
    {
        Console.WriteLine(element switch
        {
            HybridWebViewControl web => $"  web view: {web.CurrentUrl}",
            Label label => $"  {label.StyleId} \"{label.Text}\" {label.TextColor.ToHex()}",
            Button button => $"  {button.StyleId} [{button.Text}]",
            CheckBox box => $"  {box.StyleId} [{(box.IsChecked ? "x" : " ")}]",
            CarouselView carousel => $"  {carousel.StyleId} slide {carousel.Position + 1} of {carousel.ItemsSource.Cast<object>().Count()}",
            VisualElement visual when visual.Background is GradientBrush => $"  {visual.StyleId} (gradient)",
            _ => $"  {element.StyleId}",
        });
    }
    foreach (var web in top?.Views.OfType<Android.Webkit.WebView>() ?? Enumerable.Empty<Android.Webkit.WebView>())
        Console.WriteLine($"  web view: {web.Url}");
    if (Phone.Alert is { } alert) Console.WriteLine($"alert: {alert.Title}: {alert.Message} [{alert.Accept}] [{alert.Cancel}]");
    if (Phone.Dialog is { } dialog) Console.WriteLine($"dialog: {dialog.Title}: {dialog.Message} {string.Concat(dialog.Buttons.Keys.Select(b => $"[{b}]"))}");
    if (Phone.Prompt != null) Console.WriteLine($"prompt: allow {Phone.Prompt}? (allow/deny)");
    foreach (var notification in Phone.Notifications) Console.WriteLine($"notification: {notification.Title}: {notification.Text}");
    foreach (var entry in Phone.Log) Console.WriteLine(entry);
    Phone.Log.Clear();
}

/// Taps a button of the alert or dialog waiting, else the named element, as a finger would.
static void Tap(string name)
{
    if (Phone.Alert is { } alert)
    {
        if (name != alert.Accept && name != alert.Cancel) throw new InvalidOperationException($"the alert waits for {alert.Accept} or {alert.Cancel}");
        Phone.Alert = null;
        alert.SetResult(name == alert.Accept);
        return;
    }
    if (Phone.Dialog is { } dialog)
    {
        if (!dialog.Buttons.TryGetValue(name, out var click)) throw new InvalidOperationException("the dialog waits for " + string.Join(" or ", dialog.Buttons.Keys));
        Phone.Dialog = null;
        click();
        return;
    }
    var element = Elements().FirstOrDefault(e => e.StyleId == name) ?? throw new InvalidOperationException($"no {name} on the screen");
    if (element is Button button) button.SendClicked();
    else if (element is CheckBox box) box.IsChecked = !box.IsChecked;
    else
    {
        // A tap reaches the nearest view, itself or a parent, that listens for taps.
        for (var target = element; target != null; target = target.Parent)
        {
            if (target is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
            {
                taps.ForEach(t => t.SendTapped(view));
                return;
            }
        }
    }
}

static void Swipe(int slide)
{
    var carousel = Elements().OfType<CarouselView>().FirstOrDefault() ?? throw new InvalidOperationException("no carousel on the screen");
    carousel.Position = slide - 1;
    carousel.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = slide - 1, CenterItemIndex = slide - 1, LastVisibleItemIndex = slide - 1 });
}

/// The web view on the screen follows a link.
static void Open(string url)
{
    if (Elements().OfType<HybridWebViewControl>().FirstOrDefault() is { } web) web.Source = url;
    else (Phone.Top?.Views.OfType<Android.Webkit.WebView>().FirstOrDefault() ?? throw new InvalidOperationException("no web view on the screen")).LoadUrl(url);
}

static void Back()
{
    if (Phone.Alert is { } alert)
    {
        Phone.Alert = null;
        alert.SetResult(false);
    }
    else Phone.Top?.OnBackPressed();
}
