/*
 * Hosts the Xamarin.Forms application as an Android activity and adjusts how toolbar action items
 * are built. When the layout inflater asks for a support-library action menu item view, the
 * activity builds it through a cached reflected constructor and later tints its icons white; any
 * reflection failure falls back to normal inflation. Startup sets the tab and toolbar layouts,
 * registers three crash handlers that all write to one log file and to the Android log, creates
 * the alert notification channel, and initialises each library before the App is loaded.
 * Permission results are passed to two handlers before the base class.
 */
using System;
using System.IO;
using System.Linq;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Graphics.Drawables;

using ZXing.Net.Mobile.Android;

using Xamarin.Forms.Platform.Android;
using Wedding.Droid.Helpers;
using Wedding.Droid.Services;
using Java.Lang.Reflect;
using Application = Android.App.Application;
using File = System.IO.File;
using Path = System.IO.Path;
using View = Android.Views.View;
using Color = Android.Graphics.Color;
using System.Threading.Tasks;
using Xamarin.Forms;
using AiForms.Renderers.Droid;
using Plugin.CurrentActivity;
using Acr.UserDialogs;
using ZXing.Net.Mobile.Forms.Android;

namespace Wedding.Droid
{
    /// <summary>
    /// ScreenSize and Orientation changes are handled by the running activity rather than
    /// recreating it, so OnCreate is not run again on rotation.
    /// </summary>
    [Activity(Label = "Wedding", Icon = "@drawable/ic_logo", Theme = "@style/Theme.Default", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, MainLauncher = false)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Static, so the class is loaded once and shared by every instance and every menu item
        /// inflated afterwards.
        /// </summary>
        private static Java.Lang.Class _actionMenuItemViewClass;
        /// <summary>
        /// Cached two-argument constructor (Context, IAttributeSet), looked up on the first
        /// successful class load.
        /// </summary>
        private static Java.Lang.Reflect.Constructor _actionMenuItemViewConstructor;

        /// <summary>
        /// Only the action menu item view is intercepted, compared case-insensitively; a null
        /// result from the custom factory means fall back to normal inflation.
        /// </summary>
        public override View OnCreateView(string name, Context context, Android.Util.IAttributeSet attrs)
        {
            if (name.Equals("android.support.v7.view.menu.ActionMenuItemView", StringComparison.OrdinalIgnoreCase))
            {
                View itemView = CreateCustomToolbarItem(name, context, attrs);
                if (itemView != null)
                {
                    return itemView;
                }
            }

            return base.OnCreateView(name, context, attrs);
        }

        /// <summary>
        /// Same interception for the parent-aware overload; the parent is not used by the custom
        /// factory, only by the fallback.
        /// </summary>
        public override View OnCreateView(View parent, string name, Context context, Android.Util.IAttributeSet attrs)
        {
            if (name.Equals("android.support.v7.view.menu.ActionMenuItemView", StringComparison.OrdinalIgnoreCase))
            {
                View itemView = CreateCustomToolbarItem(name, context, attrs);
                if (itemView != null)
                {
                    return itemView;
                }
            }

            return base.OnCreateView(parent, name, context, attrs);
        }

        /// <summary>
        /// Each reflection step returns null on failure instead of throwing, which lets both
        /// OnCreateView overloads fall back to the base inflater.
        /// </summary>
        private View CreateCustomToolbarItem(string name, Context context, Android.Util.IAttributeSet attrs)
        {
            try
            {
                if (_actionMenuItemViewClass == null)
                {
                    // Loaded through the activity's class loader; a failure here leaves the field
                    // null, so the load is retried on the next inflation.
                    _actionMenuItemViewClass = ClassLoader.LoadClass(name);
                }
            }
            catch (Java.Lang.ClassNotFoundException)
            {
                return null;
            }

            if (_actionMenuItemViewClass == null)
            {
                return null;
            }

            if (_actionMenuItemViewConstructor == null)
            {
                try
                {
                    // Matches the constructor signature the layout inflater uses for views
                    // declared in XML.
                    _actionMenuItemViewConstructor = _actionMenuItemViewClass.GetConstructor(Java.Lang.Class.FromType(typeof(Context)), Java.Lang.Class.FromType(typeof(Android.Util.IAttributeSet)));
                }
                catch (Java.Lang.SecurityException)
                {
                    return null;
                }
                catch (Java.Lang.NoSuchMethodException)
                {
                    return null;
                }
            }

            if (_actionMenuItemViewConstructor == null)
            {
                return null;
            }

            View itemView = null;
            try
            {
                // The attribute set is cast to a Java object because NewInstance takes Java
                // objects as arguments.
                itemView = (View)_actionMenuItemViewConstructor.NewInstance(context, (Java.Lang.Object)attrs);
            }
            catch (Java.Lang.IllegalArgumentException)
            {
                return null;
            }
            catch (Java.Lang.InstantiationException)
            {
                return null;
            }
            catch (Java.Lang.IllegalAccessException)
            {
                return null;
            }
            catch (Java.Lang.Reflect.InvocationTargetException)
            {
                return null;
            }

            if (itemView == null)
            {
                return null;
            }

            // Posting to the main looper delays the tint until after this method returns, so the
            // caller can finish setting up the view and its icon drawables before they are
            // recoloured.
            new Android.OS.Handler(Looper.MainLooper).Post(() =>
            {
                try
                {
                    // The action menu item is a text view, and its icon one of its compound drawables.
                    if (itemView is TextView textView)
                    {
                        foreach (Drawable imageViewDrawable in textView.GetCompoundDrawables())
                        {
                            if (imageViewDrawable != null)
                            {
                                // SrcIn keeps the icon's shape and transparency but replaces its
                                // colour with white.
                                imageViewDrawable.SetColorFilter(Color.White, PorterDuff.Mode.SrcIn);
                            }
                        }
                    }
                }
                catch (Java.Lang.ClassCastException)
                {
                    // Activity icon, don't need to modify the color
                }
            });

            return itemView;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both layout resources are set before base.OnCreate, which reads them when building
            // the tab bar and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // The crash handlers are registered before the libraries are initialised so that a
            // failure during their setup is still written to the log. They are removed first, so
            // that a recreated activity does not add them once more.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            // Removing before adding keeps each handler registered only once, even when the
            // activity is created again.
            TaskScheduler.UnobservedTaskException -= TaskSchedulerOnUnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser -= OnAndroidEnvironmentUnhandledExceptionRaiser;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser += OnAndroidEnvironmentUnhandledExceptionRaiser;

            // Does nothing below API 26, so it is safe to call on every start.
            CreateDefaultNotificationChannel();

            Forms.Init(this, savedInstanceState);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();

            SettingsViewInit.Init();
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();

            var config = new  Xamarin.Forms.GoogleMaps.Android.PlatformConfig
            {
                BitmapDescriptorFactory = new CachingNativeBitmapDescriptorFactory()
            };

            // Google Maps is initialised with the caching bitmap factory configured just above, so
            // marker bitmaps can be reused rather than rebuilt.
            Xamarin.FormsGoogleMaps.Init(this, savedInstanceState, config);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            UserDialogs.Init(this);

            // Runs last, after every renderer and plugin has been initialised, because the App may
            // use them as soon as it is constructed.
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // The helper handler and the Permissions plugin both receive the result before the
            // base class, so each can complete its own pending request.
            PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void CreateDefaultNotificationChannel()
        {
            // Notification channels are new in API 26 (and not a part of the
            // support library). There is no need to create a notification
            // channel on older versions of Android.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;

            // API 26+ Create Notification Channel
            var defaultChannel = new NotificationChannel(AlertService.CHANNEL_ID, "Alerts", NotificationImportance.Max)
            {
                Description = "Notifications regarding Wedding operations from other connected clients"
            };

            // The badge and red light colour, resolved from resources for this context, are part
            // of the channel and apply to every notification posted on it.
            defaultChannel.SetShowBadge(true);
            defaultChannel.EnableLights(true);
            defaultChannel.LightColor = ContextCompat.GetColor(this, Resource.Color.red);

            var manager = (NotificationManager)GetSystemService(NotificationService);
            // Recreating a channel with an existing ID does not add a duplicate, so this runs on
            // each start.
            manager.CreateNotificationChannel(defaultChannel);
        }

        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            // Each handler wraps the original exception in a new one whose message names the hook
            // that caught it, then passes it to the shared logger.
            Exception newExc = new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);
            LogUnhandledException(newExc);
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is cast with as, so a non-Exception object gives a null inner
            // exception but still gets logged.
            var newExc = new Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as Exception);
            LogUnhandledException(newExc);
        }

        private static void OnAndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs unhandledExceptionEventArgs)
        {
            var newExc = new Exception("OnAndroidEnvironmentUnhandledExceptionRaiser", unhandledExceptionEventArgs.Exception);
            LogUnhandledException(newExc);
        }

        internal static void LogUnhandledException(Exception exception)
        {
            try
            {
                // For example, a crash produces "Time: <local time>", then "Error: Unhandled
                // Exception", then the full exception text, separated by CR-LF.
                var errorMessage = string.Format("Time: {0}\r\nError: Unhandled Exception\r\n{1}", System.DateTime.Now, exception.ToString());

                // The same path that DisplayCrashReport reads.
                var logFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Fatal.log");

                // WriteAllText overwrites the file, so only the most recent crash is kept.
                File.WriteAllText(logFilePath, errorMessage);

                // Also written to the Android log under the "Crash Report" tag; any failure in
                // this block is swallowed, because throwing from a crash handler would hide the
                // original error.
                Android.Util.Log.Error("Crash Report", errorMessage);
            }
            catch
            {
                // just suppress any error logging exceptions
            }
        }

        /// <summary>
        // If there is an unhandled exception, the exception information is diplayed 
        // on screen the next time the app is started (only in debug configuration)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DisplayCrashReport()
        {
            // The Conditional attribute removes calls to this method from builds where DEBUG is
            // not defined.
            try
            {
                string errorFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Fatal.log");

                if (!File.Exists(errorFilePath))
                {
                    // No log file means no crash has been recorded since it was last cleared, so
                    // no dialog is shown.
                    return;
                }

                var errorText = File.ReadAllText(errorFilePath);
                new AlertDialog.Builder(this)
                    .SetPositiveButton("Clear", (sender, args) =>
                    {
                        // Clear deletes the log so the report is not shown again; Close leaves the
                        // file in place, so the same report appears on the next check.
                        File.Delete(errorFilePath);
                    })
                    .SetNegativeButton("Close", (sender, args) =>
                    {
                        // User pressed Close.
                    })
                    .SetMessage(errorText)
                    .SetTitle("Crash Report")
                    .Show();
            }
            catch
            {
                // just suppress any error logging exceptions
            }
        }
    }
}
