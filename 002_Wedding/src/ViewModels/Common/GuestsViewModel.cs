/*
 * Lists all guests with live text search, keeps that list in step with guest change events, and
 * offers commands to open, add, scan or bulk-reload guests. The full set lives in _allGuests, and
 * the bound Guests collection only ever shows a filtered view of it. ApplyFilter rebuilds that
 * view whenever the search text changes, a load finishes or a change event arrives. Loading runs
 * on navigation or through RefreshCommand, and navigation skips the fetch when a non-empty list is
 * already shown. The reload, offered when CanReloadGuests is set, imports a CSV file from the
 * service and replaces each guest matched by phone while keeping its confirmation state.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

using ZXing.Net.Mobile.Forms;

using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Helpers;
using Wedding.Core.Extensions.Csv;
using Wedding.Services;
using Wedding.Resources;

namespace Wedding.ViewModels.Common
{
    public class GuestsViewModel : NavigationServiceViewModel
    {
        private ObservableCollection<Guest> _guests;
        /// <summary>
        /// Full unfiltered list from the last load, edited in place by change events. It stays null
        /// until the first load completes, and OnGuestChanged relies on that null.
        /// </summary>
        private List<Guest> _allGuests;
        private bool _canAddNew;
        private bool _canReloadGuests;
        private string _searchText;
        private DelegateCommand _searchCommand;
        private DelegateCommand _refreshCommand;
        public DelegateCommand _reloadGuestsCommand;
        private DelegateCommand<ItemTappedEventArgs> _goToGuestEditPage;
        private DelegateCommand _addCommand;
        private DelegateCommand _openGroupedGuestsCommand;
        private DelegateCommand _scanTableCommand;

        public GuestsViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, 
            ILoggerFacade logger, IReportServiceProvider serviceProvider) : 
            base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Title = SR.label_guests;
            Icon = "ic_action_cardcheck.png";
            // Both flags are computed once from the connected guest at construction, so a later
            // change of connected guest does not update them here.
            CanAddNew = UserHelper.IsMarried(serviceProvider.ConnectedGuest);
            CanReloadGuests = UserHelper.IsAdmin(serviceProvider.ConnectedGuest);

            // On the UI thread, where the list is loaded and filtered.
            Aggregator.GetEvent<GuestChangedEvent>().Subscribe(OnGuestChanged, ThreadOption.UIThread);
        }
                
        public ObservableCollection<Guest> Guests 
        {
            get { return _guests; }
            set { SetProperty(ref _guests, value); }
        }

        public bool CanAddNew 
        {
            get { return _canAddNew; }
            set { SetProperty(ref _canAddNew, value); }
        }

        public bool CanReloadGuests
        {
            get { return _canReloadGuests; }
            set { SetProperty(ref _canReloadGuests, value); }
        }

        public string SearchText 
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        #region Overrides

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                BeginLoading();

                // A reload parameter, when present, must be a bool or the cast throws. That
                // exception is logged like any load failure, and loading still ends in the finally
                // block.
                await LoadContent(parameters.ContainsKey("reload") && (bool)parameters["reload"]);
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
            finally
            {
                EndLoading();
            }

            await base.OnNavigatedTo(parameters);
        }

        async private Task LoadContent(bool force)
        {
            // Skips the fetch when something is already shown, unless forced. The check uses the
            // filtered Guests count, so a search that currently matches nothing (count 0) makes
            // the next navigation fetch again.
            if (_guests != null && _guests.Count > 0 && !force) 
                return;

            // Resumes on the caller's (the UI) thread, where the bound list is filtered.
            var result = await ServiceProvider.GetGuests();
            // Copied into a List because OnGuestChanged edits it in place with Insert and
            // RemoveAll.
            _allGuests = new List<Guest>(result);

            ApplyFilter();
        }

        private void ApplyFilter()
        {
            // Any exception while filtering is swallowed, so a failed filter shows no error and
            // the list keeps whatever state UpdateContent left it in.
            try
            {
                // Created on the first filter. Later filters pass new content to this same
                // instance through UpdateContent instead of assigning a new collection.
                if (Guests == null)
                    Guests = new ObservableCollection<Guest>();

                if (string.IsNullOrEmpty(SearchText))
                    Guests.UpdateContent(_allGuests);
                else
                {
                    // Matching is a case-insensitive substring test after trimming. For example, a
                    // search of "  Table 3 " becomes "table 3" and matches a TableName of "TABLE
                    // 3" or "Table 3B". Null fields never match, and the gender, type and side
                    // names are not searched.
                    string searchValue = SearchText.Trim().ToLowerInvariant();
                    Guests.UpdateContent(_allGuests.Where(v => (v.Email != null && v.Email.ToLowerInvariant().Contains(searchValue)) ||
                        (v.TableName != null && v.TableName.ToLowerInvariant().Contains(searchValue)) ||
                        (v.FirstName != null && v.FirstName.ToLowerInvariant().Contains(searchValue)) ||
                        (v.LastName != null && v.LastName.ToLowerInvariant().Contains(searchValue)) ||
                        (v.Phone != null && v.Phone.ToLowerInvariant().Contains(searchValue)) ||
                        (v.Address != null && v.Address.ToLowerInvariant().Contains(searchValue)) ||
                        (v.Notes != null && v.Notes.ToLowerInvariant().Contains(searchValue))));
                }
            }
            catch { 
            }
        }

        private async void RefreshContent()
        {
            // Returns at once while another load is running, so repeated refresh requests do not
            // overlap. This method is async void, so its failures are caught here and never reach
            // the command.
            if (IsBusy)
                return;

            try
            {
                StartRefreshing();
                BeginLoading();

                // Always forces the fetch, unlike navigation, which reuses a non-empty list.
                await LoadContent(true);
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
            finally
            {
                EndLoading();
                StopRefreshing();
            }
        }

        /// <summary>
        /// Parses a UTF-8 CSV into Guest objects lazily: nothing is read until the result is
        /// enumerated, and the reader stays open until enumeration finishes. Rows need both a Name
        /// and a Phone column; the other columns are optional and become null when absent.
        /// </summary>
        private IEnumerable<Guest> ImportGuests(System.IO.Stream inputStream)
        {
            using (var sr = new System.IO.StreamReader(inputStream, System.Text.Encoding.UTF8, false))
            {
                var lines = CsvReader.Read(sr).ToList();
                foreach (var line in lines.Where(line => line.HasColumn("Name") && line.HasColumn("Phone")))
                {
                    // Rows whose phone has fewer than five characters are dropped. For example,
                    // "1234" is skipped while "12345" is imported.
                    if (line["Phone"].Length < 5)
                        continue;

                    // The Name column maps to LastName. Every imported guest starts unconfirmed,
                    // and ReloadGuests restores the flag for phones already known.
                    yield return new Guest()
                    {
                        Phone = line["Phone"],
                        LastName = line["Name"],
                        FirstName = line.HasColumn("FirstName") ? line["FirstName"] : null,
                        TableName = line.HasColumn("Table") ? line["Table"] : null,
                        Email = line.HasColumn("Email") ? line["Email"] : null,
                        Title = line.HasColumn("Title") ? line["Title"] : null,
                        Address = line.HasColumn("Address") ? line["Address"] : null,
                        Gender = line.HasColumn("Gender") ? line["Gender"] : null,
                        Type = line.HasColumn("Type") ? line["Type"] : null,
                        Role = line.HasColumn("Role") ? line["Role"] : null,
                        Side = line.HasColumn("Side") ? line["Side"] : null,
                        Notes = line.HasColumn("Notes") ? line["Notes"] : null,
                        Confirmed = false
                    };
                }
            }
        }

        private void ReloadGuests()
        {
            // The import runs only after the user confirms the dialog. The callback reports its
            // own errors through an alert.
            ConfirmDialog(SR.app_title, SR.msg_confirm_reload_guests, SR.label_yes, SR.label_cancel, async delegate
            {
                try
                {
                    BeginLoading(SR.label_loading_guests);

                    var inputStream = await ServiceProvider.DownloadFile("AllGuests.csv").ConfigureAwait(false);
                    // A missing file ends the reload with no changes, and the finally block still
                    // ends loading.
                    if (inputStream == null)
                        return;

                    // Enumerating this sequence is what reads the CSV, one guest at a time, in
                    // between the service calls of the loop.
                    var guests = ImportGuests(inputStream);
                    foreach (var guest in guests)
                    {
                        // Try to load the existing guest by its phone number, if any
                        var existingGuest = await ServiceProvider.GetGuestByPhone(guest.Phone).ConfigureAwait(false);
                        // The old record's confirmation flag and date are copied before it is
                        // deleted, because the imported guest was built unconfirmed. The existing
                        // record is then deleted and the imported one added as new, rather than
                        // updated.
                        if (existingGuest != null)
                        {
                            guest.Confirmed = existingGuest.Confirmed;
                            guest.ConfirmedDate = existingGuest.ConfirmedDate;
                            await ServiceProvider.DeleteGuest(existingGuest.Id).ConfigureAwait(false);
                        }
                            
                        // Every imported guest gets a password derived from its phone through
                        // UserHelper, including guests that existed before.
                        guest.Password = UserHelper.GetDefaultPassword(guest.Phone);

                        await ServiceProvider.NewGuest(guest).ConfigureAwait(false);
                    }
                }
                catch (Exception exc)
                {
                    // A failure stops the loop at that guest. Guests already processed stay
                    // written and the remaining rows are not imported; the error message is shown
                    // to the user.
                    App.Get<ILoggerFacade>()?.LogException(exc);
                    App.GetService<IDialogService>()?.Alert(exc.ExtractMessage(), SR.app_title, SR.label_ok);
                }
                finally 
                {
                    EndLoading();
                }
            });
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Filters on every change of SearchText, before listeners are notified, so typing
            // narrows the list without going through SearchCommand.
            if (propertyName == nameof(SearchText))
                ApplyFilter();

            base.OnPropertyChanged(propertyName);
        }

        private void OnGuestChanged(EntityChangedEvent<Guest> args)
        {
            // Before the first load there is no list to update; that load brings the change.
            if (_allGuests == null)
                return;

            try
            {
                BeginLoading();
                // Update the content; an added guest that a reload already brought is not listed twice.
                if (args.ChangeType == Plugin.CloudFirestore.DocumentChangeType.Added)
                {
                    // For an added guest, any entry with the same Id is dropped before the new one
                    // goes to the top. For a removed guest, every entry with that Id goes. Other
                    // change types leave the list as it is but still trigger a refilter.
                    _allGuests.RemoveAll(v => v.Id == args.Entity.Id);
                    _allGuests.Insert(0, args.Entity);
                }
                else if (args.ChangeType == Plugin.CloudFirestore.DocumentChangeType.Removed)
                    _allGuests.RemoveAll(v => v.Id == args.Entity.Id);
                else if (args.ChangeType == Plugin.CloudFirestore.DocumentChangeType.Modified)
                {
                    // For a modified guest, the first entry with that Id is replaced by the
                    // incoming one, which also moves it to the top. An unknown Id is simply
                    // inserted at the top.
                    var item = _allGuests.FirstOrDefault(v => v.Id == args.Entity.Id);
                    if (item != null)
                        _allGuests.Remove(item);
                    _allGuests.Insert(0, args.Entity);
                }
                // The refilter is posted to the main thread, where the bound Guests collection is
                // changed.
                RunOnMainThread(ApplyFilter);
            }
            finally
            {
                EndLoading();
            }
        }

        public override void Destroy()
        {
            // Unsubscribes the handler added in the constructor, so a destroyed view model no
            // longer receives guest change events.
            Aggregator.GetEvent<GuestChangedEvent>().Unsubscribe(OnGuestChanged);

            base.Destroy();
        }

        #endregion

        #region DelegateCommands

        public DelegateCommand SearchCommand 
        {
            // Each command property builds its command on first access and then returns that same
            // instance.
            get { return _searchCommand ?? (_searchCommand = new DelegateCommand(() => ApplyFilter())); }
        }

        public DelegateCommand RefreshCommand 
        {
            get { return _refreshCommand ?? (_refreshCommand = new DelegateCommand(() => RefreshContent())); }
        }

        public DelegateCommand ReloadGuestsCommand
        {
            get { return _reloadGuestsCommand ?? (_reloadGuestsCommand = new DelegateCommand(() => ReloadGuests())); }
        }

        public DelegateCommand<ItemTappedEventArgs> GoToGuestEditPage 
        {
            // Opens the read-only guest view, not the editor. A tapped item that is not a Guest
            // sends a null id, which GuestViewModel turns into a blank guest.
            get { return _goToGuestEditPage ?? (_goToGuestEditPage = new DelegateCommand<ItemTappedEventArgs>(async (selected) =>
            {
                Guest data = selected.Item as Guest;
                var navigationParameter = new NavigationParameters()
                {
                    { "guestId", data?.Id },
                };

                await NavigationService.NavigateToAsync<GuestViewModel>(navigationParameter).ConfigureAwait(false);
            })); }
        }

        public DelegateCommand AddCommand 
        {
            get { return _addCommand ?? (_addCommand = new DelegateCommand(async () =>
            {
                // Sends an explicit null guestId to the editor, under the same key that
                // GuestViewModel's edit command fills with an existing Id.
                var navigationParameter = new NavigationParameters()
                {
                    { "guestId", null },
                };

                await NavigationService.NavigateToAsync<GuestEditViewModel>(navigationParameter).ConfigureAwait(false);
            })); }
        }

        public DelegateCommand OpenGroupedGuestsCommand
        {
            get { return _openGroupedGuestsCommand ?? (_openGroupedGuestsCommand = new DelegateCommand(async() =>
            {
                await NavigationService.NavigateToAsync<GroupedGuestsViewModel>().ConfigureAwait(false);
            })); }
        }

        public DelegateCommand ScanTableCommand 
        {
            get { return _scanTableCommand ?? (_scanTableCommand = new DelegateCommand(async () =>
            {
                // The scanned text is taken as a guest Id. It is looked up, the guest is marked
                // activated if it was not already, and the scanner is closed before that guest's
                // page opens.
                var scannerPage = new ZXingScannerPage { Title = SR.label_scanning_table };
                scannerPage.OnScanResult += async (result) => {
                    // Stop scanning
                    scannerPage.IsScanning = false;

                    Logger.LogInfo("Alert with the scanned code: {0}", result.Text);

                    var guest = await ServiceProvider.GetGuest(result.Text).ConfigureAwait(false);
                    // An unknown code shows a warning and leaves the scanner page open with
                    // scanning stopped.
                    if (guest == null)
                    {
                        ToastWarning(SR.msg_guest_notfound_notif);
                        return; // Do nothing
                    }
                    if (!guest.Activated)
                    {
                        // A failure to save the activation is ignored, and navigation to the guest
                        // still happens.
                        try 
                        {
                            guest.Activated = true;
                            await ServiceProvider.UpdateGuest(guest).ConfigureAwait(false);
                        }
                        catch {}
                    }

                    // The handler has continued after ConfigureAwait(false) calls, so popping the
                    // scanner and opening the guest page are marshalled back to the main thread.
                    await RunOnMainThreadAsync(async () =>
                    {
                        await NavigationService.PopAsync(true);

                        var navigationParameter = new NavigationParameters()
                        {
                            { "guestId", result.Text },
                        };

                        await NavigationService.NavigateToAsync<GuestViewModel>(navigationParameter).ConfigureAwait(false);

                        ToastInfo(SR.msg_operation_completed_notif);
                    }).ConfigureAwait(false);
                };

                // The result handler is attached before the page is pushed, so the first scan is
                // already handled.
                await NavigationService.PushAsync(scannerPage, true).ConfigureAwait(false);
            })); }
        }

        #endregion
    }
}
