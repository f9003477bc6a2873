/*
 * Drives the home screen: a countdown to a fixed local date-time, badge counts for wishes, events,
 * guests and tables, and commands that navigate to other pages, log out, show an about dialog or
 * end the process. The constructor reads the role once through UserHelper.IsAdmin and uses it to
 * pick labels, visibility and button color, then subscribes to four aggregator events. Each
 * navigation to the page runs LoadContent, which starts the countdown and refreshes the badges in
 * turn. Later change events each refresh one badge, and Destroy removes the countdown handler and
 * all four subscriptions.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.ViewModels.Common;
using Wedding.ViewModels.OurStory;
using Wedding.Services;
using Wedding.Helpers;
using Xamarin.Forms;

namespace Wedding.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// The countdown's target; LoadContent assigns it to the countdown's EndDate on every
        /// navigation to this page.
        /// </summary>
        private static readonly DateTime WeddingDate = new DateTime(2020, 12, 5, 15, 0, 0, DateTimeKind.Local);

        /// <summary>
        /// Created once in the constructor; its Ticked handler copies the remaining time into Days,
        /// Hours and Minutes.
        /// </summary>
        private readonly Countdown _countdown;
        private int _days;
        private int _hours;
        private int _minutes;
        private Color _mainButtonColor;
        private string _backImage;
        private bool _wishesBadgeVisible;
        private int _wishesBadgeValue;
        private bool _eventsBadgeVisible;
        private int _eventsBadgeValue;
        private bool _guestsBadgeVisible;
        private int _guestsBadgeValue;
        private bool _tablesBadgeVisible;
        private int _tablesBadgeValue;
        private string _logoutLabel;
        private string _guestInvitationName;
        private string _wishesName;
        private bool _isAdminConnected;
        private bool _ourStoryVisible;
        private Color _guestsBadgeColor;
        private bool _tablesVisible;

        public MainViewModel(IDialogService dialogService, INavigationService navigationService,
            IReportServiceProvider serviceProvider, IEventAggregator aggregator, ILoggerFacade logger) : base(
            dialogService, navigationService, aggregator, logger)
        {
            Title = SR.label_wedding_name;
            BackImage = "home_bg.jpg";
            LogoutLabel = SR.label_sign_out;
            ServiceProvider = serviceProvider;
            // Role is fixed at construction; a later ReloadUser does not recompute it, so the
            // role-dependent labels, visibility and color stay as first set.
            IsAdminConnected = UserHelper.IsAdmin(ServiceProvider.ConnectedGuest);
            GuestInvitationName = IsAdminConnected ? SR.label_all_guests : SR.label_your_invitation;
            WishesName = IsAdminConnected ? SR.label_all_wishes : SR.label_the_wishes;
            // Our Story is offered only to guests and the tables entry only to admins;
            // TablesVisible also gates every tables badge refresh.
            OurStoryVisible = !IsAdminConnected;
            TablesVisible = IsAdminConnected;
            _countdown = new Countdown();
            _countdown.Ticked += OnCountdownTicked;
            // The tint depends only on role, with one hex value for admins and the other for
            // guests.
            MainButtonColor = Color.FromHex(IsAdminConnected ? "#BB525252" : "#BBB25959");
            
            // These handlers are delivered on a background thread, so their blocking Wait calls do
            // not hold the UI thread; Destroy removes each one again.
            Aggregator.GetEvent<GuestChangedEvent>().Subscribe(OnGuestChanged, ThreadOption.BackgroundThread);
            Aggregator.GetEvent<TableChangedEvent>().Subscribe(OnTableChanged, ThreadOption.BackgroundThread);
            Aggregator.GetEvent<EventChangedEvent>().Subscribe(OnEventChanged, ThreadOption.BackgroundThread);
            Aggregator.GetEvent<WishesChangedEvent>().Subscribe(OnWishesChanged, ThreadOption.BackgroundThread);

            // The service provider is disposed before the current process is killed; nothing after
            // Kill runs.
            ExitCommand = new DelegateCommand(() =>
            {
                serviceProvider.Dispose();
                Process.GetCurrentProcess().Kill();
            });
            // Order matters: the provider's logout is awaited first, then the authentication
            // service signs out, and only then does navigation to the login page run on the main
            // thread.
            LogoutCommand = new DelegateCommand(async () =>
            {
                await ServiceProvider.LogOut();
                App.Get<IAuthenticationService>().SignOut();
                await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<LoginViewModel>()).ConfigureAwait(false);
            });
            AboutUsCommand = new DelegateCommand(async () =>
            {
                // Arguments in order are app title, bundle name, version, short version, partner
                // company and current year, so the placeholders in SR.msg_about_fmt must follow
                // this order.
                var body = string.Format(SR.msg_about_fmt, SR.app_title, CrossDevice.App.BundleName, CrossDevice.App.Version, CrossDevice.App.ShortVersion, SR.app_partner_company, DateTime.Now.Year);
                await DisplayDialog(SR.app_title, body, SR.label_ok).ConfigureAwait(false);
            });
            OpenEmergencyCommand = new DelegateCommand(async () =>
            {
                await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<EmergencyViewModel>()).ConfigureAwait(false);
            });
            // The parameter is a page key sent from the view; null or an unknown key matches no
            // case, and the command does nothing.
            OpenPageCommand = new DelegateCommand<string>(async v =>
            {
                switch (v)
                {
                    case "ourstory":
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<StoryViewModel>()).ConfigureAwait(false);
                        break;
                    case "wishes":
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<WishesViewModel>()).ConfigureAwait(false);
                        break;
                    case "guests":
                        // The guests route depends on the role, so it is resolved in OpenGuests
                        // instead of inline.
                        await OpenGuests().ConfigureAwait(false);
                        break;
                    case "events":
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<EventsViewModel>()).ConfigureAwait(false);
                        break;
                    case "tables":
                        await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<TablesViewModel>()).ConfigureAwait(false);
                        break;
                }
            });
        }

        private IReportServiceProvider ServiceProvider { get; }

        public int Days
        {
            get => _days;
            set => SetProperty(ref _days, value);
        }

        public int Hours
        {
            get => _hours;
            set => SetProperty(ref _hours, value);
        }

        public int Minutes
        {
            get => _minutes;
            set => SetProperty(ref _minutes, value);
        }

        public Color MainButtonColor
        {
            get => _mainButtonColor;
            set => SetProperty(ref _mainButtonColor, value);
        }

        public string BackImage
        {
            get => _backImage;
            set => SetProperty(ref _backImage, value);
        }

        public bool WishesBadgeVisible
        {
            get => _wishesBadgeVisible;
            set => SetProperty(ref _wishesBadgeVisible, value);
        }

        public int WishesBadgeValue
        {
            get => _wishesBadgeValue;
            set => SetProperty(ref _wishesBadgeValue, value);
        }

        public bool EventsBadgeVisible
        {
            get => _eventsBadgeVisible;
            set => SetProperty(ref _eventsBadgeVisible, value);
        }

        public int EventsBadgeValue
        {
            get => _eventsBadgeValue;
            set => SetProperty(ref _eventsBadgeValue, value);
        }

        public bool GuestsBadgeVisible
        {
            get => _guestsBadgeVisible;
            set => SetProperty(ref _guestsBadgeVisible, value);
        }

        public int GuestsBadgeValue
        {
            get => _guestsBadgeValue;
            set => SetProperty(ref _guestsBadgeValue, value);
        }

        public Color GuestsBadgeColor
        {
            get => _guestsBadgeColor;
            set => SetProperty(ref _guestsBadgeColor, value);
        }

        public bool TablesBadgeVisible
        {
            get => _tablesBadgeVisible;
            set => SetProperty(ref _tablesBadgeVisible, value);
        }

        public int TablesBadgeValue
        {
            get => _tablesBadgeValue;
            set => SetProperty(ref _tablesBadgeValue, value);
        }

        public string LogoutLabel
        {
            get => _logoutLabel;
            set => SetProperty(ref _logoutLabel, value);
        }

        public string GuestInvitationName
        {
            get => _guestInvitationName;
            set => SetProperty(ref _guestInvitationName, value);
        }

        public string WishesName
        {
            get => _wishesName;
            set => SetProperty(ref _wishesName, value);
        }

        public bool IsAdminConnected
        {
            get => _isAdminConnected;
            set => SetProperty(ref _isAdminConnected, value);
        }

        public bool OurStoryVisible
        {
            get => _ourStoryVisible;
            set => SetProperty(ref _ourStoryVisible, value);
        }

        public bool TablesVisible
        {
            get => _tablesVisible;
            set => SetProperty(ref _tablesVisible, value);
        }

        public DelegateCommand<string> OpenPageCommand { get; }

        public DelegateCommand ExitCommand { get; }

        public DelegateCommand LogoutCommand { get; }

        public DelegateCommand AboutUsCommand { get; }

        public DelegateCommand OpenEmergencyCommand { get; }

        /// <summary>
        /// EndLoading(false) is called first, then all badge data is awaited, and the base handler
        /// runs only after every badge has been refreshed.
        /// </summary>
        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            EndLoading(false);
            await LoadContent().ConfigureAwait(false);
            await base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// A guest opens their own invitation, passed as "guestId", which is null if no guest is
        /// connected; an admin opens the full guest list.
        /// </summary>
        private async Task OpenGuests()
        {
            if (!IsAdminConnected)
            {
                var param = new NavigationParameters {{"guestId", ServiceProvider.ConnectedGuest?.Id}};
                await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<GuestInvitationViewModel>(param)).ConfigureAwait(false);
            }
            else
            {
                await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<GuestsViewModel>()).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs on every navigation. It resets the countdown end date and starts the countdown with
        /// argument 1, then awaits the badge refreshes one after another rather than in parallel.
        /// The tables badge is fetched only when TablesVisible is set.
        /// </summary>
        private async Task LoadContent()
        {
            _countdown.EndDate = WeddingDate;
            _countdown.Start(1);
            await UpdateEventsBadge().ConfigureAwait(false);
            await UpdateGuestsBadge().ConfigureAwait(false);
            await UpdateWishesBadge().ConfigureAwait(false);
            if (TablesVisible)
            {
                await UpdateTablesBadge().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The number of items returned becomes the badge value, and the badge is hidden at zero;
        /// for example, 3 wishes give value 3 and a visible badge, while none gives 0 and a hidden
        /// badge.
        /// </summary>
        private async Task UpdateWishesBadge()
        {
            var wishes = await ServiceProvider.GetWishes(true).ConfigureAwait(false);
            WishesBadgeValue = wishes.Count();
            WishesBadgeVisible = WishesBadgeValue > 0;
        }

        /// <summary>
        /// Same pattern as the wishes badge: the count of returned events is the value, and the
        /// badge shows only when that count is above zero.
        /// </summary>
        private async Task UpdateEventsBadge()
        {
            var events = await ServiceProvider.GetEvents(true).ConfigureAwait(false);
            EventsBadgeValue = events.Count();
            EventsBadgeVisible = EventsBadgeValue > 0;
        }

        /// <summary>
        /// This guard repeats the LoadContent check because OnTableChanged calls the method
        /// directly, whatever the role, so a guest never fetches tables.
        /// </summary>
        private async Task UpdateTablesBadge()
        {
            if (!TablesVisible)
            {
                return;
            }
            var tables = await ServiceProvider.GetTables().ConfigureAwait(false);
            TablesBadgeValue = tables.Count();
            TablesBadgeVisible = TablesBadgeValue > 0;
        }

        /// <summary>
        /// Color: admins get red, and guests get forest green once confirmed or orange-red
        /// otherwise. For an admin the value is the guest count, shown only when above zero. A
        /// guest always gets value 1 and a visible badge, so it acts as a status marker colored by
        /// confirmation.
        /// </summary>
        private async Task UpdateGuestsBadge()
        {
            GuestsBadgeColor = IsAdminConnected ? Color.Red : ServiceProvider.ConnectedGuest.Confirmed ? Color.ForestGreen : Color.OrangeRed;
            if (IsAdminConnected)
            {
                var guests = await ServiceProvider.GetGuests().ConfigureAwait(false);
                GuestsBadgeValue = guests.Count();
            }
            else
            {
                GuestsBadgeValue = 1;
            }

            GuestsBadgeVisible = !IsAdminConnected || GuestsBadgeValue > 0;
        }

        /// <summary>
        /// The payload is ignored; any wishes change triggers a full recount, and the Wait blocks
        /// the background thread until the badge is updated.
        /// </summary>
        private void OnWishesChanged(EntityChangedEvent<WishesEntry> obj)
        {
            UpdateWishesBadge().Wait();
        }

        /// <summary>
        /// Any table change triggers a recount, which UpdateTablesBadge skips when the tables entry
        /// is hidden.
        /// </summary>
        private void OnTableChanged(EntityChangedEvent<Table> obj)
        {
            UpdateTablesBadge().Wait();
        }

        private void OnEventChanged(EntityChangedEvent<Event> obj)
        {
            // Any event change triggers a full recount of events for the badge.
            UpdateEventsBadge().Wait();
        }

        /// <summary>
        /// ReloadUser is completed first so that ConnectedGuest.Confirmed reflects the change
        /// before the guest badge color is recomputed.
        /// </summary>
        private void OnGuestChanged(EntityChangedEvent<Guest> obj)
        {
            ServiceProvider.ReloadUser().Wait();
            UpdateGuestsBadge().Wait();
        }

        /// <summary>
        /// Only the days, hours and minutes components are shown, and seconds are dropped; for
        /// example, 2 days 3:45:30 remaining gives Days 2, Hours 3 and Minutes 45.
        /// </summary>
        private void OnCountdownTicked()
        {
            Days = _countdown.RemainTime.Days;
            Hours = _countdown.RemainTime.Hours;
            Minutes = _countdown.RemainTime.Minutes;
        }

        /// <summary>
        /// Detaches exactly the handlers the constructor attached, so neither the aggregator nor
        /// the countdown keeps calling back into this view model.
        /// </summary>
        public override void Destroy()
        {
            _countdown.Ticked -= OnCountdownTicked;
            Aggregator.GetEvent<GuestChangedEvent>().Unsubscribe(OnGuestChanged);
            Aggregator.GetEvent<TableChangedEvent>().Unsubscribe(OnTableChanged);
            Aggregator.GetEvent<EventChangedEvent>().Unsubscribe(OnEventChanged);
            Aggregator.GetEvent<WishesChangedEvent>().Unsubscribe(OnWishesChanged);
            base.Destroy();
        }
    }
}
