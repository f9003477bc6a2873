/*
 * Drives the login screen: it pre-fills phone and password, signs in to the authentication service
 * and then to the report service, and navigates to the main view model on success. Phone and
 * Password write each real change through to application settings, so the last values come back on
 * the next launch. A failed attempt shows status text and clears the password, and with it the
 * stored copy.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Plugin.FirebaseAuth;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Resources;
using Wedding.Services;
using Wedding.Services.Platform;
using Xamarin.Forms;

namespace Wedding.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        #region Fields

        private readonly IApplicationSettings _applicationSettings;
        private readonly IAuthenticationService _authenticationService;
        private string _phone;
        private string _password;
        private bool _statusVisible;
        private string _statusText = string.Empty;

        #endregion Fields

        #region Constructors

        public LoginViewModel(
            IDialogService dialogService,
            INavigationService navigationService,
            IEventAggregator aggregator,
            ILoggerFacade logger,
            IApplicationSettings applicationSettings)
            : base(dialogService, navigationService, aggregator, logger)
        {
            Title = SR.label_login;
            _applicationSettings = applicationSettings;
            _authenticationService = App.Get<IAuthenticationService>();
            // A stored phone wins; otherwise the device number is used, or null when no phone
            // number service is available. This assignment also saves the value to settings.
            Phone = !string.IsNullOrEmpty(_applicationSettings.LastPhone) ? _applicationSettings.LastPhone : App.Get<IPhoneNumberService>()?.GetPhoneNumber();
            if (!string.IsNullOrEmpty(_applicationSettings.LastPassword))
                Password = _applicationSettings.LastPassword;
            else
            {
                string phone = App.Get<IPhoneNumberService>()?.GetPhoneNumber();
                // The fallback password is the last four characters of the device number, e.g.
                // "0123456789" gives "6789"; a number of four characters or fewer leaves it null.
                Password = phone != null && phone.Length > 4 ? phone.Substring(phone.Length - 4) : null;
            }
            // ObservesProperty re-queries LoginCommandCanExecute whenever one of the three
            // properties raises a change.
            LoginCommand = new DelegateCommand(OnLoginCommandExecuted, LoginCommandCanExecute)
                           .ObservesProperty(() => Phone)
                           .ObservesProperty(() => Password)
                           .ObservesProperty(() => IsBusy);
        }

        #endregion Constructors

        #region Properties

        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value, () =>
                {
                    _applicationSettings.LastPhone = value;
                });
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value, () =>
                {
                    _applicationSettings.LastPassword = value;
                });
            }
        }

        public bool StatusVisible
        {
            get => _statusVisible;
            set
            {
                SetProperty(ref _statusVisible, value);
            }
        }

        public string StatusText
        {
            get => _statusText;
            set
            {
                SetProperty(ref _statusText, value);
            }
        }

        #endregion Properties

        #region Command properties

        public DelegateCommand LoginCommand { get; }

        #endregion Command properties

        #region Methods

        /// <summary>
        /// Reuses the current authenticated user if there is one, otherwise signs in with the app's
        /// default credentials. It then logs in to the report service with the phone and the
        /// password parsed as an integer.
        /// </summary>
        private async void OnLoginCommandExecuted()
        {
            StatusVisible = false;
            BeginLoading(SR.label_connecting);
            try
            {
                // The awaits resume on the UI thread, where the bound status and code are set.
                var user = _authenticationService.CurrentUser ?? await GetFirebaseUserAsync();
                if (user != null)
                {
                    var serviceProvider = App.GetService<IReportServiceProvider>();
                    // A non-numeric password makes int.Parse throw, and the catch below shows that
                    // message as status text.
                    if (serviceProvider != null && await serviceProvider.LogIn(user, Phone, int.Parse(Password)))
                    {
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<MainViewModel>()).ConfigureAwait(false);

                        return;
                    }
                    // Signing out after a rejected report login makes the next attempt sign in
                    // again instead of reusing CurrentUser.
                    _authenticationService.SignOut();
                }
                StatusText = SR.msg_login_failed;
            }
            catch (Exception ex)
            {
                StatusText = ex.ExtractMessage();
            }
            StatusVisible = true;
            // Through the setter this also clears the stored last password and disables
            // LoginCommand until a new one is typed.
            Password = null;
            EndLoading();
        }

        private async Task<IUser> GetFirebaseUserAsync()
        {
            return (await _authenticationService.SignInWithEmailAndPasswordAsync(App.DefaultEmail, App.DefaultCode).ConfigureAwait(false))?.User;
        }

        /// <summary>
        /// Puts the error on the login screen first; the base then clears loading, logs the error
        /// and returns a faulted task.
        /// </summary>
        protected override Task HandleException(Exception ex)
        {
            StatusText = ex.ExtractMessage();
            StatusVisible = true;
            Password = null;
            return base.HandleException(ex);
        }

        /// <summary>
        /// A phone or password made only of whitespace counts as empty.
        /// </summary>
        private bool LoginCommandCanExecute() => !string.IsNullOrWhiteSpace(Phone) && !string.IsNullOrWhiteSpace(Password);

        #endregion Methods
    }
}
