/*
 * Edits a single guest record: navigation loads the guest by the "guestId" parameter, or creates
 * one with default role, side, type and gender, then copies its fields into bindable properties
 * and builds the choice lists for type, gender, side and table. The Save command writes those
 * properties back onto the guest and either updates it or creates it, depending on whether it has
 * an Id. The Delete command asks for confirmation first. OnPropertyChanged keeps HasChanged
 * current, and together with the CanExecute helpers it decides when Save and Delete are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Wedding.Services;
using Wedding.Resources;
using Wedding.Extensions;
using Wedding.Helpers;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Navigation;

namespace Wedding.ViewModels.Common
{
    /// <summary>
    /// Works on one guest for as long as the page is shown; SelectedGuest is replaced each time the
    /// page is navigated to.
    /// </summary>
    public class GuestEditViewModel : NavigationServiceViewModel
    {
        /// <summary>
        /// Icon and Title are placeholders; OnNavigatedTo replaces Title with the guest's display
        /// name when it has one.
        /// </summary>
        public GuestEditViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider) : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_cardcheck.png";

            Title = SR.label_guest;

            DeleteCommand = new DelegateCommand(() =>
            {
                // Reads SelectedGuest when the command runs, so the command is only usable after
                // OnNavigatedTo has set a guest; its CanExecute also observes SelectedGuest and
                // CanDelete.
                var body = string.Format(SR.msg_delete_notif_fmt, SelectedGuest.DisplayName);
                ConfirmDialog(SR.app_title, body, SR.label_yes, SR.label_cancel, async () =>
                {
                    // The delete runs only from the confirm callback; the toast and navigation
                    // back come after it, so a failing delete skips both.
                    await ServiceProvider.DeleteGuest(SelectedGuest.Id).ConfigureAwait(false);
                    ToastInfo(SR.msg_operation_completed_notif);
                    await GoBackAsync(true).ConfigureAwait(false);
                });
            }, DeleteCommandCanExecute).ObservesProperty(() => SelectedGuest).ObservesProperty(() => CanDelete);

            SaveCommand = new DelegateCommand(async () =>
            {
                // With no table selected, Save does nothing; SaveCommandCanExecute normally keeps
                // the command disabled in that state.
                if (!SelectedTables.Any())
                    return;

                // Only one table is stored per guest, so any further selected tables are ignored.
                var table = SelectedTables.First();

                // The values are copied onto the loaded guest object before the service call, so
                // if the call throws, that object already holds the edits but the page stays open.
                SelectedGuest.Email = Email;
                SelectedGuest.Notes = Notes;
                SelectedGuest.Confirmed = Confirmed;
                SelectedGuest.TableName = table.Name;
                SelectedGuest.FirstName = FirstName;
                SelectedGuest.LastName = LastName;
                SelectedGuest.Phone = Phone;
                SelectedGuest.Address = Address;
                SelectedGuest.Role = RoleName;

                // Each of these becomes null when its selection is empty, for example a new guest
                // whose type, gender and side were never picked.
                SelectedGuest.Gender = SelectedGenders?.FirstOrDefault()?.Value;
                SelectedGuest.Type = SelectedTypes?.FirstOrDefault()?.Value;
                SelectedGuest.Side = SelectedSides?.FirstOrDefault()?.Value;

                // When Password is 0 or negative, the access code is the phone's last four
                // digits, e.g. Phone "0612345678" gives 5678 and "5550012" gives 12, so leading
                // zeros are lost.
                SelectedGuest.Password = Password > 0 ? Password : UserHelper.GetDefaultPassword(Phone);

                // An empty or null Id means the guest has never been stored, so it is created
                // instead of updated.
                if (!string.IsNullOrEmpty(SelectedGuest.Id))
                {
                    await ServiceProvider.UpdateGuest(SelectedGuest).ConfigureAwait(false);
                }
                else
                {
                    await ServiceProvider.NewGuest(SelectedGuest).ConfigureAwait(false);
                }

                // Reached only after the update or create has completed.
                ToastInfo(SR.msg_operation_completed_notif);
                await GoBackAsync(true).ConfigureAwait(false);
            }, SaveCommandCanExecute).ObservesProperty(() => LastName)
                                    .ObservesProperty(() => Phone)
                                    .ObservesProperty(() => HasChanged)
                                    .ObservesProperty(() => CanSave);

            // Marks the form as changed when the view reports a selection change. Selections
            // edited in place do not raise property notifications for the collection property
            // itself, so Save is asked again here.
            SelectedCommand = new DelegateCommand(() =>
            {
                HasChanged = true;
                SaveCommand.RaiseCanExecuteChanged();
            });
        }

        #region -- Public Properties --

        /// <summary>
        /// Holds the record being edited; the loaders and both commands read it, so it must be set
        /// before any of them run.
        /// </summary>
        private Guest _selectedGuest;
        public Guest SelectedGuest
        {
            get => _selectedGuest;
            set => SetProperty(ref _selectedGuest, value);
        }

        private string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }


        private bool _confirmed;
        public bool Confirmed
        {
            get => _confirmed;
            set => SetProperty(ref _confirmed, value);
        }

        private string _firstName;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        private string _phone;
        public string Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        /// <summary>
        /// Held as an int, so a code with leading zeros keeps only its numeric value.
        /// </summary>
        private int _password;
        public int Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        private string _address;
        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        private string _notes;
        public string Notes
        {
            get => _notes;
            set => SetProperty(ref _notes, value);
        }

        private string _roleName;
        public string RoleName
        {
            get => _roleName;
            set => SetProperty(ref _roleName, value);
        }

        private bool _canDelete;
        public bool CanDelete
        {
            get => _canDelete;
            set => SetProperty(ref _canDelete, value);
        }

        private bool _canSave;
        public bool CanSave
        {
            get => _canSave;
            set => SetProperty(ref _canSave, value);
        }

        private bool _hasChanged;
        public bool HasChanged
        {
            get => _hasChanged;
            set => SetProperty(ref _hasChanged, value);
        }

        /// <summary>
        /// Holds zero or one entry after loading; Save reads only its first entry.
        /// </summary>
        private ObservableCollection<UnknownObject<string>> _selectedTypes;
        public ObservableCollection<UnknownObject<string>> SelectedTypes
        {
            get => _selectedTypes;
            set => SetProperty(ref _selectedTypes, value);
        }

        private ObservableCollection<UnknownObject<string>> _availableTypes;
        public ObservableCollection<UnknownObject<string>> AvailableTypes
        {
            get => _availableTypes;
            set => SetProperty(ref _availableTypes, value);
        }

        /// <summary>
        /// Rebuilds the list of type choices on every navigation from the members of GuestType,
        /// with Value set to the member name and Name set to its label, then preselects the guest's
        /// stored type.
        /// </summary>
        private void LoadTypes()
        {
            var types = new List<UnknownObject<string>>();
            foreach (var type in Enum.GetValues(typeof(GuestType)))
            {
                var stringValue = Enum.GetName(typeof(GuestType), type);
                // Any member that maps to GuestType.Unknown is skipped, so Unknown is never
                // offered as a choice.
                var enumValue = stringValue.FromString(GuestType.Unknown);
                if (enumValue == GuestType.Unknown)
                    continue;

                types.Add(new UnknownObject<string>
                {
                    Value = stringValue,
                    Name = enumValue.GetLabel()
                });
            }

            AvailableTypes = new ObservableCollection<UnknownObject<string>>(types);

            var selectedTypes = new List<UnknownObject<string>>();
            // A guest without an Id starts with no selection, even though OnNavigatedTo gives a
            // new guest a default Type, so the user must pick one or Save stores null.
            if (!string.IsNullOrEmpty(SelectedGuest.Id))
            {
                // Uses ordinal string equality, so a stored Type of "adult" would not match the
                // entry with Value "Adult", and the list would start empty.
                var selectedType = AvailableTypes.FirstOrDefault(v => v.Value == SelectedGuest.Type);
                if (selectedType != null)
                    selectedTypes.Add(selectedType);
            }

            SelectedTypes = new ObservableCollection<UnknownObject<string>>(selectedTypes);
        }

        private ObservableCollection<UnknownObject<string>> _selectedGenders;
        public ObservableCollection<UnknownObject<string>> SelectedGenders
        {
            get => _selectedGenders;
            set => SetProperty(ref _selectedGenders, value);
        }

        private ObservableCollection<UnknownObject<string>> _availableGenders;
        public ObservableCollection<UnknownObject<string>> AvailableGenders
        {
            get => _availableGenders;
            set => SetProperty(ref _availableGenders, value);
        }


        /// <summary>
        /// Same steps as LoadTypes, over GenderType, matched against SelectedGuest.Gender.
        /// </summary>
        private void LoadGenders()
        {
            var genders = new List<UnknownObject<string>>();
            foreach (var type in Enum.GetValues(typeof(GenderType)))
            {
                var stringValue = Enum.GetName(typeof(GenderType), type);
                var enumValue = stringValue.FromString(GenderType.Unknown);
                if (enumValue == GenderType.Unknown)
                    continue;

                genders.Add(new UnknownObject<string>
                {
                    Value = stringValue,
                    Name = enumValue.GetLabel()
                });
            }

            AvailableGenders = new ObservableCollection<UnknownObject<string>>(genders);

            var selectedGenders = new List<UnknownObject<string>>();
            if (!string.IsNullOrEmpty(SelectedGuest.Id))
            {
                var selectedGender = AvailableGenders.FirstOrDefault(v => v.Value == SelectedGuest.Gender);
                if (selectedGender != null)
                    selectedGenders.Add(selectedGender);
            }

            SelectedGenders = new ObservableCollection<UnknownObject<string>>(selectedGenders);
        }

        private ObservableCollection<UnknownObject<string>> _selectedSides;
        public ObservableCollection<UnknownObject<string>> SelectedSides
        {
            get => _selectedSides;
            set => SetProperty(ref _selectedSides, value);
        }

        private ObservableCollection<UnknownObject<string>> _availableSides;
        public ObservableCollection<UnknownObject<string>> AvailableSides
        {
            get => _availableSides;
            set => SetProperty(ref _availableSides, value);
        }

        /// <summary>
        /// Same steps as LoadTypes, over SideType, matched against SelectedGuest.Side.
        /// </summary>
        private void LoadSides()
        {
            var sides = new List<UnknownObject<string>>();
            foreach (var type in Enum.GetValues(typeof(SideType)))
            {
                var stringValue = Enum.GetName(typeof(SideType), type);
                var enumValue = stringValue.FromString(SideType.Unknown);
                if (enumValue == SideType.Unknown)
                    continue;

                sides.Add(new UnknownObject<string>
                {
                    Value = stringValue,
                    Name = enumValue.GetLabel()
                });
            }

            AvailableSides = new ObservableCollection<UnknownObject<string>>(sides);

            var selectedSides = new List<UnknownObject<string>>();
            if (!string.IsNullOrEmpty(SelectedGuest.Id))
            {
                var selectedSide = AvailableSides.FirstOrDefault(v => v.Value == SelectedGuest.Side);
                if (selectedSide != null)
                    selectedSides.Add(selectedSide);
            }

            SelectedSides = new ObservableCollection<UnknownObject<string>>(selectedSides);
        }

        /// <summary>
        /// Its non-emptiness is required by both Save and SaveCommandCanExecute.
        /// </summary>
        private ObservableCollection<Table> _selectedTables;
        public ObservableCollection<Table> SelectedTables
        {
            get => _selectedTables;
            set => SetProperty(ref _selectedTables, value);
        }

        private ObservableCollection<Table> _availableTables;
        public ObservableCollection<Table> AvailableTables
        {
            get => _availableTables;
            set => SetProperty(ref _availableTables, value);
        }

        /// <summary>
        /// Fetches the tables from the service each time; it awaits that call, unlike the enum
        /// loaders, which need no service.
        /// </summary>
        private async Task LoadTables()
        {
            var tables = await ServiceProvider.GetTables().ConfigureAwait(false);
            AvailableTables = new ObservableCollection<Table>(tables);

            var selectedTables = new List<Table>();
            if (!string.IsNullOrEmpty(SelectedGuest.Id))
            {
                // Tables are matched by name; if two tables share a name, the first one returned
                // by the service is selected.
                var selectedTable = AvailableTables.FirstOrDefault(v => v.Name == SelectedGuest.TableName);
                if (selectedTable != null)
                    selectedTables.Add(selectedTable);
            }

            SelectedTables = new ObservableCollection<Table>(selectedTables);
        }

        #endregion -- Public Properties --

        #region -- Overrides --

        /// <summary>
        /// The guard on HasChanged keeps the flag's own change notification from being run through
        /// the check again.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName != nameof(HasChanged))
            {
                // Any change to a tracked field sets HasChanged to true; a change to any other
                // property, for example AvailableTables, SelectedGuest or Password, leaves it as it
                // is. OnNavigatedTo clears it once the guest is loaded.
                HasChanged |= propertyName == nameof(Email)
                || propertyName == nameof(Confirmed)
                || propertyName == nameof(FirstName)
                || propertyName == nameof(LastName)
                || propertyName == nameof(Phone)
                || propertyName == nameof(Address)
                || propertyName == nameof(SelectedGenders)
                || propertyName == nameof(SelectedTypes)
                || propertyName == nameof(SelectedSides)
                || propertyName == nameof(SelectedTables)
                || propertyName == nameof(Notes);
            }

            // HasChanged is updated before the original notification is forwarded, so listeners to
            // that property already see the new flag.
            base.OnPropertyChanged(propertyName);
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing key, a non-string value or an empty id all lead to a new, unsaved guest.
            var guestId = parameters.ContainsKey("guestId") ? parameters["guestId"] as string : null;
            var guest = string.IsNullOrEmpty(guestId) ? null : await ServiceProvider.GetGuest(guestId).ConfigureAwait(false);

            // Defaults for a new guest; Password 0 means Save will fall back to the phone-based
            // code.
            SelectedGuest = guest ?? new Guest
            {
                Password = 0,
                Role = Role.Guest.ToString(),
                Side = SideType.Pellavan.ToString(),
                Type = GuestType.Adult.ToString(),
                Gender = GenderType.Couple.ToString(),
            };

            // Each assignment here raises a tracked notification and sets HasChanged to true,
            // which is why it is reset further down.
            Email = SelectedGuest.Email;
            LastName = SelectedGuest.LastName;
            Phone = SelectedGuest.Phone;
            Notes = SelectedGuest.Notes;
            Confirmed = SelectedGuest.Confirmed;
            FirstName = SelectedGuest.FirstName;
            Address = SelectedGuest.Address;
            RoleName = SelectedGuest.Role;
            Password = SelectedGuest.Password;

            // These must follow the SelectedGuest assignment, because each one reads
            // SelectedGuest.Id and the matching stored value.
            LoadTypes();
            LoadGenders();
            LoadSides();
            await LoadTables().ConfigureAwait(false);

            // Placed after the loaders, because replacing the selected collections also sets
            // HasChanged.
            HasChanged = false;
            // SelectedGuest is never null at this point because of the fallback above, so CanSave
            // is true.
            CanSave = SelectedGuest != null;
            // Based on the id that was passed in, not on whether the guest was found.
            CanDelete = !string.IsNullOrEmpty(guestId);
            // A guest whose DisplayName is null, such as a new one, keeps the generic guest label.
            Title = SelectedGuest?.DisplayName ?? SR.label_guest;

            // Loading ends before the base navigation logic runs.
            EndLoading();

            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // Hands the current guest's Id on under the same "guestId" key that OnNavigatedTo
            // reads.
            parameters.Add("guestId", SelectedGuest?.Id);
            return base.OnNavigatedFrom(parameters);
        }

        public DelegateCommand SelectedCommand { get; }

        #endregion -- Overrides --

        #region -- Commands --

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        #endregion -- Commands --

        #region -- Commands Helpers --

        /// <summary>
        /// All conditions must hold. For example, LastName "Doe", Phone "0612345678", one selected
        /// table, CanSave true, not busy, but HasChanged false right after loading, gives false
        /// until a tracked field changes.
        /// </summary>
        private bool SaveCommandCanExecute()
        {
            return !string.IsNullOrWhiteSpace(LastName) && !string.IsNullOrWhiteSpace(Phone) && SelectedTables != null && SelectedTables.Any() && CanSave && !IsBusy && HasChanged;
        }

        private bool DeleteCommandCanExecute()
        {
            // Also false while IsBusy is set.
            return CanDelete && !IsBusy;
        }

        #endregion -- Commands Helpers --
    }
}
