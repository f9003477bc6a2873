/*
 * Shows one guest's invitation and lets the user confirm it. OnNavigatedTo loads the guest named
 * by the "guestId" navigation parameter, or an empty Guest if none is found, and copies its fields
 * into bindable properties. ConfirmCommand asks the user first, then runs ConfirmInvitationAsync,
 * which persists the confirmation, switches the page to its confirmed state and may offer to add
 * the first event to the device calendar. OnNavigatedFrom hands the guest's id on to the next
 * page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using ZXing;
using ZXing.Common;
using Wedding.Helpers;
using Wedding.Services;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Infrastructure.Models;
using Wedding.Services.Platform;

namespace Wedding.ViewModels.Common
{
    public class GuestInvitationViewModel : NavigationServiceViewModel
    {
        public GuestInvitationViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider) :
                                             base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_cardcheck.png";
            Title = SR.label_invitation;

            // The command only runs ConfirmInvitationAsync after the user answers yes in the
            // dialog. ObservesProperty re-evaluates ConfirmCommandCanExecute whenever
            // SelectedGuest or CanConfirm changes, so setting CanConfirm to false after a
            // confirmation disables the button.
            ConfirmCommand = new DelegateCommand(() => ConfirmDialog(SR.app_title, SR.msg_confirm_invitation, SR.label_yes, SR.label_cancel, async () => await ConfirmInvitationAsync().ConfigureAwait(false)), ConfirmCommandCanExecute).ObservesProperty(() => SelectedGuest).ObservesProperty(() => CanConfirm);
        }

        /// <summary>
        /// Sets the flag and timestamp on the SelectedGuest instance itself and then sends that
        /// same object to UpdateGuest, so the stored guest and the on-screen guest match.
        /// </summary>
        async Task ConfirmInvitationAsync()
        {
            SelectedGuest.Confirmed = true;
            SelectedGuest.ConfirmedDate = DateTime.Now;
            await ServiceProvider.UpdateGuest(SelectedGuest).ConfigureAwait(false);

            Confirmed = true;
            // Switches to the same color and icon that OnNavigatedTo picks for a guest who is
            // already confirmed, and disables further confirmation.
            CanConfirm = false;
            ConfirmColor = Color.FromHex("#EEEEEEEE");
            ConfirmIcon = "ic_action_school.png";
            // Status is copied only after the update, so the page shows the guest's current status
            // values.
            StatusName = SelectedGuest.StatusName;
            StatusColor = SelectedGuest.StatusColor;

            var events = await ServiceProvider.GetEvents(true).ConfigureAwait(false);
            var @event = events.FirstOrDefault();
            var platformAppointment = App.Get<IPlatformAppointment>();

            // The calendar prompt appears only when the platform registers an IPlatformAppointment
            // and at least one event is returned, and only the first event is offered.
            if (platformAppointment != null && @event != null)
                ConfirmDialog(SR.app_title, SR.msg_confirm_addcalendar, SR.label_yes, SR.label_cancel, async () => await @event.AddAppointment(platformAppointment).ConfigureAwait(false));

            ToastInfo(SR.msg_operation_completed_notif);
        }

        Guest selectedGuest;
		public Guest SelectedGuest
		{
			get { return selectedGuest; }
			set { SetProperty(ref selectedGuest, value); }
		}

        string email;
		public string Email
		{
			get { return email; }
			set { SetProperty(ref email, value); }
		}

        string guestId;
		public string GuestId
		{
			get { return guestId; }
			set { SetProperty(ref guestId, value); }
		}

        bool confirmed;
        public bool Confirmed
		{
			get { return confirmed; }
			set { SetProperty(ref confirmed, value); }
		}

        string firstName;
		public string FirstName
		{
			get { return firstName; }
			set { SetProperty(ref firstName, value); }
		}

        string lastName;
		public string LastName
		{
			get { return lastName; }
			set { SetProperty(ref lastName, value); }
		}

        string phone;
		public string Phone
		{
			get { return phone; }
			set { SetProperty(ref phone, value); }
		}

        string address;
		public string Address
		{
			get { return address; }
			set { SetProperty(ref address, value); }
		}

        string notes;
		public string Notes
		{
			get { return notes; }
			set { SetProperty(ref notes, value); }
		}

        string genderName;
		public string GenderName
		{
			get { return genderName; }
			set { SetProperty(ref genderName, value); }
		}

        string typeName;
		public string TypeName
		{
			get { return typeName; }
			set { SetProperty(ref typeName, value); }
		}

        string sideName;
		public string SideName
		{
			get { return sideName; }
			set { SetProperty(ref sideName, value); }
		}

        bool canConfirm;
        public bool CanConfirm
		{
			get { return canConfirm; }
			set { SetProperty(ref canConfirm, value); }
		}

        Color confirmColor;
        public Color ConfirmColor
		{
			get { return confirmColor; }
			set { SetProperty(ref confirmColor, value); }
		}

        string confirmIcon;
		public string ConfirmIcon
		{
			get { return confirmIcon; }
			set { SetProperty(ref confirmIcon, value); }
		}

        string statusName;
		public string StatusName
		{
			get { return statusName; }
			set { SetProperty(ref statusName, value); }
		}

        Color statusColor;
        public Color StatusColor
		{
			get { return statusColor; }
			set { SetProperty(ref statusColor, value); }
		}

        private EncodingOptions barcodeOptions;
        public EncodingOptions BarcodeOptions
		{
			get { return barcodeOptions; }
			set { SetProperty(ref barcodeOptions, value); }
		}

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing key or a non-string value gives null here, and no lookup is made for a
            // null or empty id.
            string guestId = (parameters.ContainsKey("guestId")) ? parameters["guestId"] as string : null;
            var guest = (!string.IsNullOrEmpty(guestId)) ? await ServiceProvider.GetGuest(guestId).ConfigureAwait(false) : null;
            // Falling back to an empty Guest keeps SelectedGuest non-null, so the property copies
            // below and ConfirmInvitationAsync never dereference null.
            SelectedGuest = guest ?? new Guest();
            Email = SelectedGuest.Email;
            Notes = SelectedGuest.Notes;
            Confirmed = SelectedGuest.Confirmed;
            GuestId = SelectedGuest.Id;
            FirstName = SelectedGuest.FirstName;
            LastName = SelectedGuest.LastName;
            Phone = SelectedGuest.Phone;
            Address = SelectedGuest.Address;
            GenderName = SelectedGuest.GenderName;
            TypeName = SelectedGuest.TypeName;
            SideName = SelectedGuest.SideName;
            StatusName = SelectedGuest.StatusName;
            StatusColor = SelectedGuest.StatusColor;

            // Confirm state comes only from the stored flag. For example, Confirmed true gives
            // CanConfirm false, the second color and "ic_action_school.png".
            CanConfirm = !Confirmed;
            ConfirmColor = (CanConfirm) ? Color.FromHex("#EEF3D6D6") : Color.FromHex("#EEEEEEEE");
            ConfirmIcon = (CanConfirm) ? "ic_action_confirm.png" : "ic_action_school.png";

            // ZXing barcode encoding settings: a 150 by 150 image with a margin of 1.
            BarcodeOptions = new EncodingOptions() { Width = 150, Height = 150, Margin = 1 };

            // Uses the generic guest label when the guest has no display name, as can happen with
            // the empty fallback guest.
            Title = (SelectedGuest?.DisplayName) ?? SR.label_guest;

            // Clears the loading state only after every bound property has been filled, so the
            // view never shows a half-populated guest.
            EndLoading(false);

            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // Passes the current guest's id to the destination page. For the empty fallback guest
            // this id may be null.
            parameters.Add("guestId", SelectedGuest?.Id);
            return base.OnNavigatedFrom(parameters);
        }

        public DelegateCommand ConfirmCommand { get; }
        /// <summary>
        /// Disabled while a confirmation is not allowed or while the view model is busy.
        /// </summary>
        private bool ConfirmCommandCanExecute() => CanConfirm && !IsBusy;
    }
}
