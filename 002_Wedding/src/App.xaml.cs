/*
 * Hosts the Xamarin.Forms application. The constructor loads the XAML, initializes FlowListView
 * and then sets up the app: it attaches exception logging, sets the resource culture from the
 * device culture, configures the view-model locator with real services and initializes the thread
 * helper. OnStart starts navigation through a service resolved from that locator, and OnSleep and
 * OnResume toggle a static background flag. Unhandled exceptions from tasks and from the app
 * domain are sent to a logger resolved from the same locator.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Threading.Tasks;
using Plugin.Multilingual;
using Wedding.Resources;
using Wedding.Helpers;
using Wedding.Services;
using DLToolkit.Forms.Controls;
using Wedding.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace Wedding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("Major Code Smell", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "To discuss")]

    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            FlowListView.Init();
            InitializeApplication();
        }
        public static new App Current => Application.Current as App;

        /// <summary>
        /// Determines whether the application is in background.
        /// Note that the whole application shares the same values, no matter in
        /// which page the App.OnSleep(), and App.OnResume() are fired.
        /// </summary>
        public static bool IsInBackgrounded { get; private set; }

        private void InitializeApplication()
        {
            // The handlers are attached before the locator is configured, so exceptions thrown by
            // the later setup steps still reach UnhandledException.
            SetupLoggingListeners();
            SR.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            // OnStart resolves the navigation service through this locator, and the constructor
            // runs before OnStart, so the locator is ready by then.
            ViewModelLocator.UpdateDependencies(useMockServices: false);
            ThreadHelper.Initialize();
        }


        #region -- Navigation helper methods --

        private void InitializeNavigation()
        {
            // The returned task is not awaited, so OnStart returns at once, and a failure that is
            // never observed reaches the UnobservedTaskException handler.
            GetService<INavigationService>()
                .InitializeAsync();
        }
        #endregion

        #region -- Private helper methods --
        private void SetupLoggingListeners()
        {
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                // Unobserved task exceptions are always logged as non-terminating.
                UnhandledException(e.Exception, terminating: false);
            };

            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                // ExceptionObject is typed as object, so a value that is not an Exception is
                // replaced with a generic one. The logger therefore always receives an Exception.
                UnhandledException(e.ExceptionObject as Exception ?? new Exception("Unhandled application exception!"), e.IsTerminating);
            };
        }

        private static void UnhandledException(Exception exception, bool terminating)
        {
            // GetService is called from the static handlers, so errors raised before the locator
            // is set up reach this point too, and the logger may be null.
            var logger = GetService<ILoggerFacade>();

            logger?.LogException(exception);

            // When the process is terminating, a fixed message is logged instead of the text
            // extracted from the exception.
            if (terminating)
            {
                logger?.Log(LogCategory.Error, "The application is terminating!");
            }
            else
            {
                logger?.Log(LogCategory.Error, exception.ExtractMessage());
            }
        }
        #endregion

        /// <summary>
        /// Get a Dependency Service
        /// </summary>
        public static TDependencyService Get<TDependencyService>() where TDependencyService : class
        {
            // Resolves through Xamarin's DependencyService, whereas GetService resolves through
            // ViewModelLocator.
            return DependencyService.Get<TDependencyService>();
        }

        /// <summary>
        /// Try to get a service
        /// </summary>
        public static TService GetService<TService>() where TService : class
        {
            return ViewModelLocator.Resolve<TService>();
        }

        #region Overrided Methods
        protected override void OnStart()
        {
            InitializeNavigation();
        }

        protected override void OnSleep()
        {
            IsInBackgrounded = true;
        }

        protected override void OnResume()
        {
            IsInBackgrounded = false;
        }
        #endregion

        /// <summary>
        /// These are public static fields, not constants, so any code can reassign them.
        /// </summary>
        public static string DefaultEmail = "guest@wedding-app.example";
        public static string DefaultCode = "YOUR_DEFAULT_CODE";
    }




}
