// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init (the Android host): installs a headless
// Forms platform. The main thread is the Looper's; BeginInvokeOnMainThread and timers post to it;
// nothing is drawn, and animations jump to their end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Init sets up Device, the dependency service and the registrar once; any later call returns
    /// before loading anything. Unlike Xamarin.Forms on Android, which reads these from the device,
    /// here the idiom is always Phone, the screen is fixed at 1080 by 1920 pixels and 360 by 640
    /// units at scale 3, and the requested theme is always light.
    /// </summary>
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
                return;

            if (Looper.MainLooper == null)
                Looper.Prepare();

            var assemblies = new List<Assembly> { activity.GetType().Assembly };
            assemblies.AddRange(activity.GetType().Assembly.GetReferencedAssemblies().Select(Assembly.Load));

            Device.PlatformServices = new HeadlessPlatformServices(assemblies);
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute) });
            IsInitialized = true;
        }

        private sealed class HeadlessPlatformServices : IPlatformServices
        {
            private readonly List<Assembly> _assemblies;

            public HeadlessPlatformServices(List<Assembly> assemblies)
            {
                _assemblies = assemblies;
            }

            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Ticker CreateTicker() => new HeadlessTicker();

            /// <summary>
            /// The app's assemblies and every other one loaded, so that [assembly: Dependency] and
            /// [assembly: ExportRenderer] attributes are found.
            /// </summary>
            public Assembly[] GetAssemblies() => _assemblies.Union(AppDomain.CurrentDomain.GetAssemblies()).ToArray();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                if (uri.IsFile)
                    return File.OpenRead(uri.LocalPath);
                using (var client = new HttpClient())
                {
                    return new MemoryStream(await client.GetByteArrayAsync(uri).ConfigureAwait(false));
                }
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStore();

            /// <summary>
            /// Only writes the URI to the log, while Xamarin.Forms on Android starts an activity to
            /// view it.
            /// </summary>
            public void OpenUriAction(Uri uri) => global::Android.Util.Log.Info("Device", "open " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback())
                        Looper.MainLooper.Post(Tick, interval);
                }
                Looper.MainLooper.Post(Tick, interval);
            }

            public void QuitApplication() => Looper.MainLooper.Quit();

            /// <summary>
            /// Every view measures 100 by 40 here, whatever its content or constraints, while the
            /// Android host measures the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(100, 40));
        }

        /// <summary>
        /// The app's isolated storage (where UriImageSource caches images): a folder under the temp folder.
        /// </summary>
        private sealed class HeadlessStore : IIsolatedStorageFile
        {
            private static readonly string Root = Path.Combine(Path.GetTempPath(), "wedding-isolated-storage");
            private static string Full(string path) => Path.Combine(Root, path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        /// <summary>
        /// Reports animations as switched off, so Forms runs each one straight to its end.
        /// </summary>
        private sealed class HeadlessTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        private sealed class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        private sealed class HeadlessSystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
