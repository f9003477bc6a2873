/*
 * Loads one table by the "tableId" navigation parameter and copies its fields into bindable
 * properties. It then fetches each of the table's guests one at a time to fill the Guests
 * collection. A new empty Table is used when no id is given or the lookup returns null, so the
 * page always has something to bind to. The table id is written back into the parameters when the
 * page is left. EditTableCommand passes the same id on to TableEditViewModel.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Wedding.Helpers;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;

namespace Wedding.ViewModels.Common
{
    public class TableViewModel : NavigationServiceViewModel
    {
        private ObservableCollection<Guest> _guests;
        private Table _selectedTable;
        private string _name;
        private bool _vip;
        private string _sideName;
        private string _notes;
        private int _number;
        private Xamarin.Forms.Color _vipColor;

        public string _vipStatus;
        public TableViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_table.png";
            Title = SR.label_table;
            // The command has no CanExecute predicate, so it is always enabled. The null check is
            // what makes it do nothing until a table has been loaded.
            EditTableCommand = new DelegateCommand(async () =>
            {
                if (SelectedTable == null)
                    return;

                // Uses the same "tableId" key that OnNavigatedTo reads.
                var parameters = new NavigationParameters
                {
                    { "tableId", SelectedTable?.Id }
                };

                await NavigationService.NavigateToAsync<TableEditViewModel>(parameters).ConfigureAwait(false);
            });
        }

        public ObservableCollection<Guest> Guests
        {
            get { return _guests; }
            set { SetProperty(ref _guests, value); }
        }

        public Table SelectedTable
        {
            get => _selectedTable;
            set => SetProperty(ref _selectedTable, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool Vip
        {
            get { return _vip; }
            set { SetProperty(ref _vip, value); }
        }

        public string SideName
        {
            get { return _sideName; }
            set { SetProperty(ref _sideName, value); }
        }

        public string Notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }

        public int Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }

        public string VipStatus
        {
            get { return _vipStatus; }
            set { SetProperty(ref _vipStatus, value); }
        }

        public Xamarin.Forms.Color VipColor
        {
            get { return _vipColor; }
            set { SetProperty(ref _vipColor, value); }
        }

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a string value is accepted. A value of any other type becomes null through the
            // "as" cast, which leads to an empty new Table.
            var tableId = parameters.ContainsKey("tableId") ? parameters["tableId"] as string : null;
            var table = !string.IsNullOrEmpty(tableId) ?
                await ServiceProvider.GetTable(tableId).ConfigureAwait(false) : null;
            SelectedTable = table ?? new Table();

            // The header fields are copied before the guest loop, so they are filled even if
            // loading the guests throws.
            Name = SelectedTable.Name;
            Notes = SelectedTable.Notes;
            SideName = SelectedTable.SideName;
            Vip = SelectedTable.Vip;
            Number = SelectedTable.Number;
            VipStatus = SelectedTable.StatusName;
            VipColor = SelectedTable.StatusColor;

            try
            {
                // Paired with EndLoading in the finally block, so the loading state ends even when
                // a guest fetch fails.
                BeginLoading(SR.label_loading_guests);

                var guests = new System.Collections.Generic.List<Guest>();
                if (SelectedTable.Guests.Any())
                    foreach (var guestId in SelectedTable.Guests)
                    {
                        // Each guest is awaited in turn, one service call per id. Ids that return
                        // null are skipped, so Guests can hold fewer entries than
                        // SelectedTable.Guests.
                        var guest = await ServiceProvider.GetGuest(guestId).ConfigureAwait(false);
                        if (guest != null)
                            guests.Add(guest);
                    }

                // Overwrites the plain name with a count of activated guests only. For example,
                // with 4 loaded guests of which 3 are Activated, a table named "Table 5" becomes
                // "Table 5 (3)".
                Name = string.Format("{0} ({1})", SelectedTable.Name, guests.Count(v => v.Activated));
                Guests = new ObservableCollection<Guest>(guests);

                // SelectedTable is non-null here, so this falls back to the generic label only
                // when the table has no Name.
                Title = SelectedTable?.Name ?? SR.label_table;

                // The base handler runs inside the try block, so any exception it throws is logged
                // rather than propagated.
                await base.OnNavigatedTo(parameters);
            }
            catch (System.Exception exception)
            {
                Logger.LogException(exception);
            }
            finally
            {
                EndLoading(false);
            }
        }

        protected override Task OnNavigatedFrom(INavigationParameters parameters)
        {
            // Passes the current table id, or null, onward with the navigation parameters.
            parameters.Add("tableId", SelectedTable?.Id);
            return base.OnNavigatedFrom(parameters);
        }

        public DelegateCommand EditTableCommand { get; }
    }
}
