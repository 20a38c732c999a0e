// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, which needs Android):
// the platform services, the system resources, pages marked platform-enabled, and the alerts, action
// sheets and opened addresses handed to whoever shows the screen (the text device, or a test).
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The context and bundle are ignored here, while Xamarin.Forms' Android Init needs the
        /// activity as its context.
        /// </summary>
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Init();
        }

        public static void Init()
        {
            if (IsInitialized)
            {
                return;
            }
            Device.PlatformServices = new PlatformServices();
            Device.Info = new DeviceInfoStandIn();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, args) =>
                args.SetResult(Host.ShowAlert?.Invoke(args) ?? false));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName, (page, args) =>
            {
                if (Host.ShowActionSheet == null)
                {
                    args.SetResult(args.Cancel);
                    return;
                }
                MainLooper.WaitingForUser = true;
                Host.ShowActionSheet(args);
            });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        /// <summary>
        /// Shows the application's main page on the screen.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Host.Show(application);
        }
    }

    /// <summary>
    /// Whoever shows the screen: it shows alerts (and answers them), holds action sheets until the
    /// user chooses, and opens addresses.
    /// </summary>
    public static class Host
    {
        public static Func<AlertArguments, bool> ShowAlert;
        public static Action<ActionSheetArguments> ShowActionSheet;
        public static Action<Uri> OpenUri;

        /// <summary>
        /// Shows the application: its main page and every page added later count as on screen.
        /// </summary>
        public static void Show(Application application)
        {
            application.DescendantAdded += (s, e) => Enable(e.Element);
            foreach (var element in ((IElementController)application).LogicalChildren)
            {
                Enable(element);
            }
        }

        /// <summary>
        /// Answers the open action sheet with the button the user chose.
        /// </summary>
        public static void Choose(ActionSheetArguments args, string button)
        {
            MainLooper.WaitingForUser = false;
            args.SetResult(button);
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Enable(child);
            }
        }
    }

    /// <summary>
    /// The UI thread's loop: work posted to the main thread runs here, and Run returns when the work
    /// it started is done (no posted work, no running async operation) or waits for the user.
    /// </summary>
    public sealed class MainLooper : SynchronizationContext
    {
        public static readonly MainLooper Instance = new MainLooper();
        public static volatile bool WaitingForUser;

        readonly object gate = new object();
        readonly System.Collections.Generic.Queue<Action> queue = new System.Collections.Generic.Queue<Action>();
        int outstanding;

        public Thread MainThread { get; private set; }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                queue.Enqueue(() => d(state));
                Monitor.PulseAll(gate);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == MainThread)
            {
                d(state);
                return;
            }
            var done = new ManualResetEventSlim();
            Post(s => { d(s); done.Set(); }, state);
            done.Wait();
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref outstanding);
        }

        public override void OperationCompleted()
        {
            lock (gate)
            {
                outstanding--;
                Monitor.PulseAll(gate);
            }
        }

        public void Run(Action action)
        {
            var previous = Current;
            MainThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                action();
                while (true)
                {
                    Action next;
                    lock (gate)
                    {
                        while (queue.Count == 0)
                        {
                            if (Volatile.Read(ref outstanding) <= 0 || WaitingForUser)
                            {
                                return;
                            }
                            Monitor.Wait(gate, 50);
                        }
                        next = queue.Dequeue();
                    }
                    next();
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired
        {
            get { return MainLooper.Instance.MainThread != null && Thread.CurrentThread != MainLooper.Instance.MainThread; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        /// <summary>
        /// Always Light in this stub, while the Android platform reports the device's current
        /// theme.
        /// </summary>
        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Light; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            MainLooper.Instance.Post(s => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new StandInTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                return new MemoryStream(await client.GetByteArrayAsync(uri));
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStorage();
        }

        public void OpenUriAction(Uri uri)
        {
            Host.OpenUri?.Invoke(uri);
        }

        /// <summary>
        /// The callback is never called here; Xamarin.Forms' Device.StartTimer calls it every
        /// interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every native size is 0 by 0 in this stub, whereas the Android platform measures the
        /// element's native view within the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(0, 0));
        }
    }

    /// <summary>
    /// The app's own storage (the image cache lives here): a folder in the temporary directory.
    /// </summary>
    class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "xamarin-forms-app-storage");

        static string Full(string path)
        {
            return Path.Combine(root, path);
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Full(path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Full(path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }

    /// <summary>
    /// Enabling and disabling do nothing, so this ticker never fires and Ticker-driven animations
    /// don't advance, unlike the platform ticker, which fires on each frame.
    /// </summary>
    class StandInTicker : Ticker
    {
        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>
    /// A fixed 1080 by 1920 screen at scale 3 in this stub, where the platform reads the device's
    /// own display.
    /// </summary>
    class DeviceInfoStandIn : DeviceInfo
    {
        public override Size PixelScreenSize
        {
            get { return new Size(1080, 1920); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(360, 640); }
        }

        public override double ScalingFactor
        {
            get { return 3; }
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
