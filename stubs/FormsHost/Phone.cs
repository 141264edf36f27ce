// Stand-in for the phone that runs the app: does what Forms.Init and the Android platform's
// LoadApplication do, shows the current page as text and carries out the user's commands.
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrareLix.FormsHost;

public sealed class Phone
{
    static readonly object AlertSubscriber = new();

    readonly TextWriter output;
    readonly MainThread mainThread = new();
    readonly List<Element> targets = new();

    Phone(TextWriter output) => this.output = output;

    public App App { get; private set; }
    public bool HasQuit { get; private set; }

    /// <summary>
    /// The page on the screen: the side menu while it is open, else the detail's current page. The
    /// pages on the way are shown, so marked platform-enabled: their alerts reach the phone.
    /// </summary>
    public Page CurrentPage
    {
        get
        {
            var page = App.MainPage;
            while (true)
            {
                page.IsPlatformEnabled = true;
                if (page is MasterDetailPage masterDetail)
                    page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else
                    return page;
            }
        }
    }

    /// <summary>Starts the app on the phone, as the program and the tests do, and shows its first screen.</summary>
    public static Phone Start(TextWriter output)
    {
        var phone = new Phone(output);
        phone.mainThread.Run(() =>
        {
            Device.PlatformServices = new PlatformServices(phone.mainThread, output, () => phone.HasQuit = true);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, phone.ShowAlert);

            phone.App = new App();
            phone.App.SendStart();
            // Shown before it appears, so that its start-up alerts reach the phone.
            phone.Screen();
            phone.App.MainPage.SendAppearing();
        }, phone.Settled);
        phone.Show();
        return phone;
    }

    /// <summary>Carries out one command, lets the app finish its work, then shows the screen again.</summary>
    public void Run(string command)
    {
        mainThread.Run(() => Do(command.Trim()), Settled);
        if (!HasQuit)
            Show();
    }

    /// <summary>The screen as text; numbers the views that take a command.</summary>
    public string Screen()
    {
        var page = CurrentPage;
        var lines = new List<string>();
        targets.Clear();
        var bar = page.Parent is NavigationPage navigation ? $" (navigation bar {navigation.BarBackgroundColor.ToHex()})" : "";
        lines.Add($"=== {page.Title} ==={bar}");
        Walk(page, lines);
        return string.Join(Environment.NewLine, lines);
    }

    void Show() => output.WriteLine(Screen());

    bool Settled() => !CurrentPage.IsBusy;

    void ShowAlert(Page page, AlertArguments alert)
    {
        output.WriteLine($"ALERT {alert.Title}: {alert.Message}");
        // The user accepts it.
        mainThread.Post(_ => alert.SetResult(alert.Accept != null), null);
    }

    void Walk(Element element, List<string> lines)
    {
        if (element is VisualElement visual)
        {
            visual.IsPlatformEnabled = true;
            if (!visual.IsVisible)
                return;
        }
        switch (element)
        {
            case ListView list:
                var rows = list.TemplatedItems;
                if (rows.Count > 0)
                {
                    var n = Target(list);
                    for (var i = 0; i < rows.Count; i++)
                        lines.Add($"[{n}.{i}] {string.Join(" ", Texts(rows[i]))}");
                }
                return;
            case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                lines.Add($"[{Target(view)}] tap: {string.Join(" ", Texts(view))}");
                return;
            case Label label:
                if (!string.IsNullOrEmpty(label.Text))
                    lines.Add(label.Text);
                return;
            case InputView box:
                lines.Add($"[{Target(box)}] \"{box.Placeholder}\": {box.Text}");
                return;
            case Button button:
                lines.Add($"[{Target(button)}] ({button.Text?.Trim()})");
                return;
            case Switch toggle:
                lines.Add($"[{Target(toggle)}] {(toggle.IsToggled ? "on" : "off")}");
                return;
            case Image image:
                if (image.Source != null)
                    lines.Add($"<{(image.Source as FileImageSource)?.File ?? "image"}>");
                return;
        }
        foreach (var child in ((IElementController)element).LogicalChildren)
            Walk(child, lines);
    }

    int Target(Element element)
    {
        targets.Add(element);
        return targets.Count - 1;
    }

    // The texts that a row or a tappable view shows.
    static IEnumerable<string> Texts(Element element) => element switch
    {
        TextCell cell => new[] { cell.Text },
        ViewCell cell => Texts(cell.View),
        Label label => new[] { label.Text },
        _ => ((IElementController)element).LogicalChildren.SelectMany(Texts)
    };

    void Do(string command)
    {
        switch (command)
        {
            case "":
                return;
            case "quit":
                HasQuit = true;
                return;
            case "menu":
                if (App.MainPage is MasterDetailPage menuPage)
                    menuPage.IsPresented = true;
                return;
            case "back":
                // As on Android, back first closes the open side menu.
                if (App.MainPage is MasterDetailPage { IsPresented: true } openMenu)
                    openMenu.IsPresented = false;
                else if (!App.MainPage.SendBackButtonPressed())
                    HasQuit = true;
                return;
        }
        var match = Regex.Match(command, @"^(\d+)(?:\.(\d+))?(?:\s(.*))?$");
        var n = match.Success ? int.Parse(match.Groups[1].Value) : -1;
        if (n < 0 || n >= targets.Count || match.Groups[2].Success != targets[n] is ListView)
        {
            output.WriteLine($"Not a command here: {command} (commands: N text, N, N.I, menu, back, quit)");
            return;
        }
        switch (targets[n])
        {
            case ListView list:
                list.NotifyRowTapped(int.Parse(match.Groups[2].Value));
                break;
            case InputView box:
                box.Text = match.Groups[3].Value;
                break;
            case Button button when button.IsEnabled:
                ((IButtonController)button).SendClicked();
                break;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                break;
            case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(view);
                break;
            default:
                output.WriteLine($"[{n}] does not take: {command}");
                break;
        }
    }
}
