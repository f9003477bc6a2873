/*
 * Shows the list of tables with text search. The full list from the service is kept in _allTables,
 * and ApplyFilter copies the matching subset into the bound Tables collection. The list is loaded
 * on navigation and on pull-to-refresh, and it is updated in place from TableChangedEvent
 * messages. Admins can replace tables from a CSV file downloaded from storage, married guests can
 * add new tables, and tapping a table opens its detail view. The event subscription made in the
 * constructor is removed in Destroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Navigation;
using Wedding.Infrastructure.Models;
using Wedding.Helpers;
using Wedding.Services;
using Wedding.Resources;
using Wedding.Core.Extensions.Csv;
using Wedding.Infrastructure.Events;

using Plugin.CloudFirestore;
using Xamarin.Forms;

namespace Wedding.ViewModels.Common
{
    public class TablesViewModel : NavigationServiceViewModel
    {
        private ObservableCollection<Table> _tables;
        /// <summary>
        /// Unfiltered list that ApplyFilter reads and OnTableChanged edits; it stays null until the
        /// first load.
        /// </summary>
        private List<Table> _allTables;
        private bool _canAddNew;
        private bool _canReloadTables;
        private string _searchText;
        private DelegateCommand _searchCommand;
        private DelegateCommand _refreshCommand;
        public DelegateCommand _reloadTablesCommand;
        private DelegateCommand<ItemTappedEventArgs> _goToTableEditPage;
        private DelegateCommand _addCommand;


        public TablesViewModel(IDialogService dialogService,
                          INavigationService navigationService,
                          IEventAggregator aggregator,
                          ILoggerFacade logger,
                          IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Title = SR.label_tables;
            Icon = "ic_action_table.png";

            // Rights are computed once, from the guest connected when the view model is built.
            CanAddNew = UserHelper.IsMarried(serviceProvider.ConnectedGuest);
            CanReloadTables = UserHelper.IsAdmin(serviceProvider.ConnectedGuest);

            // Events are handled on the UI thread, where the tables are loaded and filtered. The
            // subscription is removed in Destroy.
            Aggregator.GetEvent<TableChangedEvent>()
                .Subscribe(OnTableChanged, ThreadOption.UIThread);
        }

        public ObservableCollection<Table> Tables
        {
            get { return _tables; }
            set { SetProperty(ref _tables, value); }
        }

        public bool CanAddNew
        {
            get { return _canAddNew; }
            set { SetProperty(ref _canAddNew, value); }
        }

        public bool CanReloadTables
        {
            get { return _canReloadTables; }
            set { SetProperty(ref _canReloadTables, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        /// <summary>
        /// Gets called when this page becomes visible
        /// </summary>
        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                BeginLoading();
                // Loading ends once the data has arrived.
                await LoadContent(parameters.ContainsKey("reload") && (bool)parameters["reload"]);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            finally
            {
                EndLoading(false);
            }

            await base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Skips fetching when tables are already shown, unless a reload is forced. Resumes on the
        /// caller's (the UI) thread, where the list is filtered.
        /// </summary>
        private async Task LoadContent(bool force)
        {
            if (_tables != null && _tables.Any() && !force)
            {
                return;
            }

            var tables = await ServiceProvider.GetTables();
            // A private copy, so the change handler can insert and remove entries without touching
            // the sequence the service returned.
            _allTables = new List<Table>(tables);

            ApplyFilter();
        }

        /// <summary>
        /// An empty search shows every table. Otherwise the trimmed, lower-cased text is matched as
        /// a substring against Name, Code, Notes and the number as text. For example, "1" matches
        /// tables 1, 10 and 21 and any name containing "1". Tables is created on first use, and
        /// later calls update that same collection.
        /// </summary>
        private void ApplyFilter()
        {
            try
            {
                if (Tables == null)
                {
                    Tables = new ObservableCollection<Table>();
                }

                if (string.IsNullOrEmpty(SearchText))
                {
                    Tables.UpdateContent(_allTables);
                }
                else
                {
                    var searchValue = SearchText.Trim().ToLowerInvariant();
                    var filteredTables = _allTables.Where(v =>
                                                              (v.Name != null && v.Name.ToLowerInvariant().Contains(searchValue)) ||
                                                              (v.Code != null && v.Code.ToLowerInvariant().Contains(searchValue)) ||
                                                              (v.Notes != null && v.Notes.ToLowerInvariant().Contains(searchValue)) ||
                                                              v.Number.ToString().Contains(searchValue));

                    Tables.UpdateContent(filteredTables);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns at once while busy, so repeated pulls do not start overlapping loads.
        /// StopRefreshing runs in finally, so the refresh indicator stops even when loading fails.
        /// </summary>
        private async void RefreshContent()
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                StartRefreshing();
                BeginLoading();

                await LoadContent(true);

            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            finally
            {
                EndLoading(false);
                StopRefreshing();
            }
        }

        /// <summary>
        /// A lazy iterator: the stream is read only when the result is enumerated, and it is
        /// disposed once enumeration ends. Only rows that have both Name and Number columns are
        /// kept. An unparsable number becomes -1. Side and Notes are null when their column is
        /// absent. Vip is true only when its column parses as true, so "True" gives true and "yes"
        /// gives false.
        /// </summary>
        private IEnumerable<Table> ImportTables(Stream inputStream)
        {
            using (var sr = new StreamReader(inputStream, Encoding.UTF8, detectEncodingFromByteOrderMarks: false))
            {
                var lines = CsvReader.Read(sr).ToList();

                foreach (var line in lines.Where(line => line.HasColumn("Name") && line.HasColumn("Number")))
                {
                    yield return new Table
                    {
                        Name = line["Name"],
                        Number = int.TryParse(line["Number"], out int number) ? number : -1,
                        Side = line.HasColumn("Side") ? line["Side"] : null,
                        Vip = line.HasColumn("Vip") && bool.TryParse(line["Vip"], out bool vip) && vip,
                        Notes = line.HasColumn("Notes") ? line["Notes"] : null
                    };
                }
            }
        }

        /// <summary>
        /// Runs only after confirmation. For each CSV row, an existing table with the same name is
        /// deleted and the row is created anew, so importing the file again replaces tables by name
        /// instead of duplicating them. A null download ends the import, but the finally block
        /// still ends loading.
        /// </summary>
        private void ReloadTables()
        {
            ConfirmDialog(SR.app_title, SR.msg_confirm_reload_tables, SR.label_yes, SR.label_cancel, async () =>
            {
                try
                {
                    BeginLoading(SR.label_loading_tables);

                    Stream input = await ServiceProvider.DownloadFile("AllTables.csv").ConfigureAwait(false);

                    if (input == null)
                    {
                        return;
                    }

                    var tables = ImportTables(input);

                    // This loop drives the CSV reading, so parse errors surface here and land in
                    // the catch below.
                    foreach (var item in tables)
                    {
                        var table = await ServiceProvider.GetTableByName(item.Name).ConfigureAwait(false);

                        if (table != null)
                        {
                            await ServiceProvider.DeleteTable(table.Id).ConfigureAwait(false);
                        }

                        await ServiceProvider.NewTable(item).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // Errors are reported through services resolved from App, not through this
                    // view model's own logger.
                    App.Get<ILoggerFacade>()?.LogException(e);
                    App.GetService<IDialogService>()?.Alert(e.ExtractMessage(), SR.app_title, SR.label_ok);
                }
                finally
                {
                    EndLoading(false);
                }
            });
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Every change to the search text refilters immediately, so the list follows typing
            // without SearchCommand being invoked.
            if (propertyName == nameof(SearchText))
            {
                ApplyFilter();
            }
            base.OnPropertyChanged(propertyName);
        }

        private void OnTableChanged(EntityChangedEvent<Table> args)
        {
            // Before the first load there is no list to update; that load brings the change.
            if (_allTables == null)
            {
                return;
            }

            try
            {
                BeginLoading();
                // Added and Modified both put the entity at the front, so recently changed tables
                // are listed first.
                if (args.ChangeType == DocumentChangeType.Added)
                {
                    // A table that a reload already brought is not listed twice.
                    _allTables.RemoveAll(v => v.Id == args.Entity.Id);
                    _allTables.Insert(0, args.Entity);
                }
                else if (args.ChangeType == DocumentChangeType.Removed)
                {
                    // Removal matches by Id, as in the Modified branch, since the incoming entity
                    // is a new instance.
                    _allTables.RemoveAll(v => v.Id == args.Entity.Id);
                }
                else if (args.ChangeType == DocumentChangeType.Modified)
                {
                    // If no table with this Id is held yet, the Modified entity is still inserted,
                    // just as an addition would be.
                    var existingTable = _allTables.FirstOrDefault(v => v.Id == args.Entity.Id);

                    if (existingTable != null)
                    {
                        _allTables.Remove(existingTable);
                    }

                    _allTables.Insert(0, args.Entity);
                }

                // The list shown to the user is refiltered on the main thread.
                RunOnMainThread(() => ApplyFilter());
            }
            finally
            {
                EndLoading(false);
            }
        }

        public override void Destroy()
        {
            // Unsubscribing stops the aggregator from calling into a destroyed view model.
            Aggregator.GetEvent<TableChangedEvent>().Unsubscribe(OnTableChanged);
            base.Destroy();
        }

        #region Commands

        public DelegateCommand SearchCommand
        {
            // The command is created on first access and then reused; the other command properties
            // below work the same way.
            get { return _searchCommand ?? (_searchCommand = new DelegateCommand(ApplyFilter)); }
        }

        public DelegateCommand RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new DelegateCommand(RefreshContent)); }
        }

        public DelegateCommand ReloadTablesCommand
        {
            get { return _reloadTablesCommand ?? (_reloadTablesCommand = new DelegateCommand(ReloadTables)); }
        }

        public DelegateCommand<ItemTappedEventArgs> GoToTableEditPage
        {
            get
            {
                return _goToTableEditPage ?? (_goToTableEditPage = new DelegateCommand<ItemTappedEventArgs>( async selected =>
                                                               {
                                                                   // If the tapped item is not a Table, the id passed
                                                                   // on is null.
                                                                   var table = selected.Item as Table;
                                                                   
                                                                   var navParams = new NavigationParameters
                                                                   {
                                                                       { "tableId", table?.Id }
                                                                   };
                                                                   // A tap opens the table's view page, not the edit
                                                                   // page.
                                                                   await NavigationService.NavigateToAsync<TableViewModel>(navParams).ConfigureAwait(false);
                                                               }));
            }
        }

        public DelegateCommand AddCommand
        {
            get
            {
                return _addCommand ?? (_addCommand = new DelegateCommand(async () =>
                                                   {
                                                       // A null tableId makes TableEditViewModel start a
                                                       // blank table and number it after the existing ones.
                                                       var navParams = new NavigationParameters
                                                       {
                                                           { "tableId", null }
                                                       };

                                                       await NavigationService.NavigateToAsync<TableEditViewModel>(navParams).ConfigureAwait(false);
                                                   }));
            }
        }

        #endregion
    }
}
