/*
 * Shows one guest read-only. On navigation it takes a guestId parameter, fetches that guest
 * through the service provider, and copies the guest's fields into separate bindable properties
 * for the page. A missing, empty or unknown id yields a blank Guest rather than null, so
 * SelectedGuest is non-null once OnNavigatedTo has finished. EditGuestCommand and OnNavigatedFrom
 * both pass the same Id on under the guestId key, so the edit view or the next page works on the
 * guest shown here.
 */
using System.Threading.Tasks;

using Wedding.Resources;

using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Navigation;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Events;
using Wedding.Services;

namespace Wedding.ViewModels.Common
{
    public class GuestViewModel : NavigationServiceViewModel
    {
        #region Fields

        /// <summary>
        /// The guest loaded for this page. The string and bool fields below are copies of its
        /// values taken in OnNavigatedTo, and nothing in this class writes them back into it.
        /// </summary>
        private Guest _selectedGuest;
        private string _email;
        private string _tableName;
        private bool _confirmed;
        private string _firstName;
        private string _lastName;
        private string _phone;
        private string _address;
        private string _notes;
        private string _genderName;
        private string _typeName;
        private string _sideName;

        #endregion

        public GuestViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, 
            ILoggerFacade logger, IReportServiceProvider serviceProvider) : 
            base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_cardcheck.png";
            Title = SR.label_guest;
            // Does nothing until a guest has been loaded. Otherwise it opens GuestEditViewModel
            // with the guest's Id under guestId, the same key this view reads on arrival.
            EditGuestCommand = new DelegateCommand(async () => 
            {
                if (SelectedGuest == null)
                    return;

                var navigationParameter = new NavigationParameters()
                {
                    { "guestId", SelectedGuest?.Id },
                };

                await NavigationService.NavigateToAsync<GuestEditViewModel>(navigationParameter).ConfigureAwait(false);
            });
        }

        #region Properties
        
        public Guest SelectedGuest 
        {
            get { return _selectedGuest; }
            set { SetProperty(ref _selectedGuest, value); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public string TableName
        {
            get { return _tableName; }
            set { SetProperty(ref _tableName, value); }
        }

        public bool Confirmed
        {
            get { return _confirmed; }
            set { SetProperty(ref _confirmed, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public string Phone
        {
            get { return _phone; }
            set { SetProperty(ref _phone, value); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        public string Notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }

        public string GenderName
        {
            get { return _genderName; }
            set { SetProperty(ref _genderName, value); }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { SetProperty(ref _typeName, value); }
        }

        public string SideName
        {
            get { return _sideName; }
            set { SetProperty(ref _sideName, value); }
        }

        #endregion

        #region Overrides

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // The id must arrive as a string. A missing key or a value of another type gives null,
            // and a null or empty id skips the service call entirely.
            var guestId = parameters.ContainsKey("guestId") ? parameters["guestId"] as string : null;
            var guest = !string.IsNullOrEmpty(guestId) ? await ServiceProvider.GetGuest(guestId).ConfigureAwait(false) : null;
            // Falling back to a new Guest lets the copies below run without null checks, so an
            // unknown id shows an empty guest instead of failing.
            SelectedGuest = guest ?? new Guest();

            Email = SelectedGuest.Email;
            Notes = SelectedGuest.Notes;
            Confirmed = SelectedGuest.Confirmed;
            TableName = SelectedGuest.TableName;
            FirstName = SelectedGuest.FirstName;
            LastName = SelectedGuest.LastName;
            Phone = SelectedGuest.Phone;
            Address = SelectedGuest.Address;
            GenderName = SelectedGuest.GenderName;
            TypeName = SelectedGuest.TypeName;
            SideName = SelectedGuest.SideName;
            // Uses the guest's display name as the page title, and falls back to the generic guest
            // label when that name is null.
            Title = SelectedGuest?.DisplayName ?? SR.label_guest;

            // Loading ends only after every bound property holds the new guest's values, and
            // before the base handler runs.
            EndLoading();

            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // Writes the current Id back under guestId so that a page receiving these parameters
            // can reopen the same guest. When no guest is loaded yet, null is stored.
            parameters.Add("guestId", SelectedGuest?.Id);
            return base.OnNavigatedFrom(parameters);
        }

        #endregion

        #region DelegateCommands

        public DelegateCommand EditGuestCommand { get; }

        #endregion
    }
}
