/*
 * Edits one table or creates a new one. OnNavigatedTo fetches the table named by the "tableId"
 * navigation parameter, or starts a blank Table if there is none. It copies the table's fields
 * into bindable properties and builds the side list. Edits change only those copies, and
 * OnPropertyChanged recomputes HasChanged as they change. SaveCommand writes the copies back,
 * updates or creates the table depending on whether it has an Id, then navigates back.
 * DeleteCommand asks for confirmation first. On leaving, the table's Id is handed back to the
 * previous page as "tableId".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Navigation;
using Wedding.Infrastructure.Models;
using Wedding.Services;
using Wedding.Infrastructure.Events;
using Wedding.Helpers;
using Wedding.Resources;
using Wedding.Extensions;

namespace Wedding.ViewModels.Common
{
    public class TableEditViewModel : NavigationServiceViewModel
    {
        private Table _selectedTable;
        private string _name;
        private int _number;
        private bool _vip;
        private string _notes;
        private bool _canDelete;
        private bool _canSave;
        private bool _hasChanged;
        private ObservableCollection<UnknownObject<string>> _availableSides;
        /// <summary>
        /// Starts at -1, so no side is selected until LoadSides runs; GetSelectedSide treats -1 as
        /// no selection.
        /// </summary>
        private int _selectedSideIndex = -1;


        public TableEditViewModel(IDialogService dialogService,
                             INavigationService navigationService,
                             IEventAggregator aggregator,
                             ILoggerFacade logger,
                             IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_table.png";
            Title = SR.label_table;

            // Enabled only when CanDelete is true and the view is not busy; it is re-evaluated
            // when SelectedTable or CanDelete raise a change.
            DeleteCommand = new DelegateCommand(() =>
            {
                var message = string.Format(SR.msg_delete_notif_fmt, SelectedTable.Name);

                ConfirmDialog(SR.app_title, message, SR.label_yes, SR.label_cancel, async () =>
                {
                    // Runs only after the user confirms, and deletes by the Id of the table loaded
                    // in OnNavigatedTo.
                    await ServiceProvider.DeleteTable(SelectedTable.Id).ConfigureAwait(false);
                    ToastInfo(SR.msg_operation_completed_notif);

                    await GoBackAsync(true).ConfigureAwait(false);
                });
            },
             DeleteCommandCanExecute)
                .ObservesProperty(() => SelectedTable)
                .ObservesProperty(() => CanDelete);

            SaveCommand = new DelegateCommand(async () =>
            {
                // Edited values reach the Table object only here, so leaving without saving leaves
                // SelectedTable's fields as they were loaded.
                SelectedTable.Name = Name;
                SelectedTable.Notes = Notes;
                SelectedTable.Number = Number;
                // If no valid side is selected, GetSelectedSide queues an error dialog and returns
                // null; the save still goes on with Side set to null.
                SelectedTable.Side = GetSelectedSide();
                SelectedTable.Vip = Vip;

                // A null or empty Id marks a table that has not been stored yet, so it is created
                // rather than updated.
                if (!string.IsNullOrEmpty(SelectedTable.Id))
                {
                    await ServiceProvider.UpdateTable(SelectedTable).ConfigureAwait(false);
                }
                else
                {
                    await ServiceProvider.NewTable(SelectedTable).ConfigureAwait(false);
                }

                ToastInfo(SR.msg_operation_completed_notif);

                await GoBackAsync(true).ConfigureAwait(false);
            },
            SaveCommandCanExecute)
                .ObservesProperty(() => Name)
                .ObservesProperty(() => Number)
                .ObservesProperty(() => HasChanged)
                .ObservesProperty(() => CanSave);
        }

        public Table SelectedTable
        {
            get { return _selectedTable; }
            set { SetProperty(ref _selectedTable, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public int Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }

        public bool Vip
        {
            get { return _vip; }
            set { SetProperty(ref _vip, value); }
        }

        public string Notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            set { SetProperty(ref _canDelete, value); }
        }

        public bool CanSave
        {
            get { return _canSave; }
            set { SetProperty(ref _canSave, value); }
        }

        public bool HasChanged
        {
            get { return _hasChanged; }
            set { SetProperty(ref _hasChanged, value); }
        }

        public int SelectedSideIndex
        {
            get { return _selectedSideIndex; }
            set { SetProperty(ref _selectedSideIndex, value); }
        }

        public ObservableCollection<UnknownObject<string>> AvailableSides
        {
            get { return _availableSides; }
            set { SetProperty(ref _availableSides, value); }
        }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        /// <summary>
        /// For example, a blank or whitespace-only name, or Number 0 or below, keeps Save disabled
        /// whatever CanSave says.
        /// </summary>
        private bool SaveCommandCanExecute()
        {
            return !string.IsNullOrWhiteSpace(Name) && Number > 0 && CanSave && !IsBusy;
        }

        private bool DeleteCommandCanExecute() => CanDelete && !IsBusy;

        private string GetSelectedSide()
        {
            // ElementAtOrDefault returns null for index -1 or any index past the end, so both
            // cases end in a null side.
            var side = AvailableSides.ElementAtOrDefault(this.SelectedSideIndex)?.Value;
            if (string.IsNullOrEmpty(side))
            {
                RunOnMainThread(async () =>
                {
                    var message = string.Format(SR.msg_invalid_object_fmt, SR.label_type.ToLowerInvariant());
                    await DisplayDialog(SR.app_title, message, SR.label_ok).ConfigureAwait(false);
                });

                return null;
            }

            return side;
        }

        /// <summary>
        /// Adds one entry per SideType value other than Unknown: Value holds the enum name and Name
        /// its display label. SelectedTable must be set before this runs. An existing table selects
        /// the entry whose Value equals its stored Side, or index 0 if none matches. A new table
        /// always starts at index 0.
        /// </summary>
        private void LoadSides()
        {
            var values = new List<UnknownObject<string>>();
            foreach (SideType item in Enum.GetValues(typeof(SideType)))
            {
                var value = Enum.GetName(typeof(SideType), item);
                var sideType = value.FromString<SideType>(SideType.Unknown);
                if (sideType != SideType.Unknown)
                {
                    values.Add(new UnknownObject<string>()
                    {
                        Value = value,
                        Name = sideType.GetLabel()
                    });
                }
            }

            AvailableSides = new ObservableCollection<UnknownObject<string>>(values);

            if (!string.IsNullOrEmpty(SelectedTable.Id))
            {
                var selectedItem = AvailableSides.FirstOrDefault(v => v.Value == SelectedTable.Side);
                SelectedSideIndex = selectedItem != null ? AvailableSides.IndexOf(selectedItem) : 0;
            }
            else
            {
                SelectedSideIndex = 0;
            }
        }


        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Skipping HasChanged itself stops this method from re-entering when it sets
            // HasChanged below.
            if (propertyName != "HasChanged")
            {
                // Any other property change resets the flag: edits to the five form fields set it
                // to true, while changes such as CanSave, Title or SelectedTable set it to false.
                HasChanged = propertyName == "Name"
                           || propertyName == "Number"
                           || propertyName == "SelectedSideIndex"
                           || propertyName == "Vip" || propertyName == "Notes";
            }

            base.OnPropertyChanged(propertyName);
        }


        /// <summary>
        /// Gets called when this page becomes visible
        /// </summary>
        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            var tableId = parameters.ContainsKey("tableId") ? parameters["tableId"] as string : null;
            var table = !string.IsNullOrEmpty(tableId) ? await ServiceProvider.GetTable(tableId).ConfigureAwait(false) : null;
            // A missing or empty id, or a lookup that returns null, gives a blank Table, so
            // SelectedTable is never null after this line.
            SelectedTable = table ?? new Table();

            Name = SelectedTable.Name;
            Notes = SelectedTable.Notes;
            Number = SelectedTable.Number;
            Vip = SelectedTable.Vip;

            LoadSides();

            // A new table is numbered after the existing ones: with 7 tables stored, Number
            // becomes 8.
            if (string.IsNullOrEmpty(tableId))
            {
                var tables = await ServiceProvider.GetTables().ConfigureAwait(false);
                Number = tables.Count() + 1;
            }

            // Reset here because the field assignments above have just set HasChanged to true.
            HasChanged = false;
            CanSave = SelectedTable != null;
            // Deleting is offered only to admins, and only for a table that already exists.
            CanDelete = UserHelper.IsAdmin(this.ServiceProvider.ConnectedGuest) && !string.IsNullOrEmpty(tableId);

            Title = SelectedTable?.Name ?? SR.label_table;
            EndLoading(false);
            await base.OnNavigatedTo(parameters);
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // Sends back the selected table
            parameters.Add("tableId", SelectedTable?.Id);
            return base.OnNavigatedFrom(parameters);
        }
    }
}
