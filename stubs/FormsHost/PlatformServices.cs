// Part of the phone stand-in: what the Android platform gives Xamarin.Forms (Forms.Init), on a
// console: the main thread, timers, opening addresses (printed), named sizes and the screen.
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrareLix.FormsHost;

sealed class PlatformServices : IPlatformServices
{
    readonly MainThread mainThread;
    readonly TextWriter output;
    readonly Action quit;

    public PlatformServices(MainThread mainThread, TextWriter output, Action quit)
    {
        this.mainThread = mainThread;
        this.output = output;
        this.quit = quit;
    }

    public bool IsInvokeRequired => Environment.CurrentManagedThreadId != mainThread.ThreadId;
    /// <summary>
    /// Always Light in this stub, while Android's Forms platform reports the device's light or dark
    /// setting.
    /// </summary>
    public OSAppTheme RequestedTheme => OSAppTheme.Light;
    public string RuntimePlatform => Device.Android;

    public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

    public Ticker CreateTicker() => new PhoneTicker(mainThread);

    public Assembly[] GetAssemblies() =>
        AppDomain.CurrentDomain.GetAssemblies().Union(new[] { typeof(App).Assembly }).ToArray();

    public string GetHash(string input) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(input)));

    public string GetMD5Hash(string input) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));

    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small or NamedSize.Caption => 12,
        NamedSize.Medium or NamedSize.Body or NamedSize.Subtitle => 16,
        NamedSize.Large => 22,
        NamedSize.Title => 24,
        _ => 14
    };

    public Color GetNamedColor(string name) => Color.Default;

    public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
    {
        using var client = new HttpClient();
        return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
    }

    public IIsolatedStorageFile GetUserStoreForApplication() =>
        throw new NotSupportedException("The phone stand-in has no isolated storage.");

    public void OpenUriAction(Uri uri) => output.WriteLine("OPEN " + uri.OriginalString);

    public void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        Timer timer = null;
        var running = true;
        timer = new Timer(_ => mainThread.Post(__ =>
        {
            if (running && !callback())
            {
                running = false;
                timer.Dispose();
            }
        }, null), null, interval, interval);
    }

    public void QuitApplication() => quit();

    // A console has no native views to measure: each takes a line of the screen's width.
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
        new SizeRequest(new Size(Math.Min(widthConstraint, PhoneInfo.Width), 40));

    sealed class PhoneTicker : Ticker
    {
        readonly MainThread mainThread;
        Timer timer;

        public PhoneTicker(MainThread mainThread) => this.mainThread = mainThread;

        /// <summary>
        /// Ticks every 16 ms from a timer, while Android's Forms ticker follows the display's
        /// frames.
        /// </summary>
        protected override void EnableTimer() =>
            timer = new Timer(_ => mainThread.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}

/// <summary>A 360x640 phone at three pixels a unit.</summary>
sealed class PhoneInfo : DeviceInfo
{
    public const double Width = 360, Height = 640;

    public override Size PixelScreenSize => new Size(Width * ScalingFactor, Height * ScalingFactor);
    public override Size ScaledScreenSize => new Size(Width, Height);
    public override double ScalingFactor => 3;
}

sealed class SystemResources : ISystemResourcesProvider
{
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();
}
