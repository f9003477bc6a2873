/*
 * Lists guests grouped by table and filters them by free text. _allGuests holds every group built
 * from the service's guest list, and Guests is the filtered copy the view binds to; ApplyFilter
 * rebuilds Guests whenever the full list or SearchText changes. The list is filled on navigation
 * (skipped when already loaded unless "reload" is true), by the refresh command, and again after
 * each GuestChangedEvent. The commands open guest pages by id, taken from a tapped item or from a
 * scanned code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Wedding.Helpers;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Wedding.ViewModels.Common
{
	public class GroupedGuestsViewModel : NavigationServiceViewModel
    {
        /// <summary>
        /// The filtered groups the view shows; a null or empty value lets LoadContent fetch again.
        /// </summary>
        private ObservableCollection<Grouping<Guest>> _guests;
        /// <summary>
        /// The unfiltered groups, keyed by table name; ApplyFilter always starts from this list.
        /// </summary>
        private List<Grouping<Guest>> _allGuests;
        private bool _canAddNew;
        private bool _canReloadGuests;
		private string _searchText;

        private DelegateCommand _searchCommand;
        private DelegateCommand _refreshCommand;
        private DelegateCommand<ItemTappedEventArgs> _goToGuestEditPage;
        private DelegateCommand _addCommand;
        private DelegateCommand _scanTableCommand;

		public GroupedGuestsViewModel(IDialogService dialogService, INavigationService navigationService,
			IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider) : base(dialogService, navigationService, aggregator, logger, serviceProvider)
		{
			Title = SR.label_guests;
			Icon = "ic_action_cardcheck.png";
            // Both rights are worked out once from the guest connected at construction and are not
            // recomputed later.
            CanAddNew = UserHelper.IsMarried(serviceProvider.ConnectedGuest);
            CanReloadGuests = UserHelper.IsAdmin(serviceProvider.ConnectedGuest);
			// Any guest change fetches the whole list on a background thread; Destroy removes this
			// subscription.
			Aggregator.GetEvent<GuestChangedEvent>().Subscribe(OnGuestChanged, ThreadOption.BackgroundThread);
		}

        public ObservableCollection<Grouping<Guest>> Guests
        {
			get => _guests;
            set => SetProperty(ref _guests, value);
        }

        public bool CanAddNew
        {
            get => _canAddNew;
            set => SetProperty(ref _canAddNew, value);
        }

        public bool CanReloadGuests
        {
            get => _canReloadGuests;
            set => SetProperty(ref _canReloadGuests, value);
        }

		public string SearchText
		{
			get => _searchText;
			set => SetProperty(ref _searchText, value);
		}

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                BeginLoading();

                // The loading state ends once the guests have arrived.
                await LoadContent(parameters.ContainsKey("reload") &&
                            (bool)parameters["reload"]);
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

        private async Task LoadContent(bool force)
        {
            // Example: returning to this page with guests already listed and no "reload" key skips
            // the service call entirely.
            if (_guests != null && _guests.Count > 0 && !force)
                return;

            // Resumes on the caller's (the UI) thread, where the groups are rebuilt and filtered.
            IEnumerable<Guest> guests = await ServiceProvider.GetGuests();
            _allGuests = new List<Grouping<Guest>>();
            // The backing field is cleared without notification; ApplyFilter then raises the
            // change by assigning Guests.
            _guests = null;
            
            foreach (Guest guest in guests)
                RegisterGuest(guest);

            ApplyFilter();
        }

        private void RegisterGuest(Guest value, bool insert = false)
        {
            // Groups are matched by comparing LongName with the guest's TableName, so guests from
            // the same table land in the same group, in the order the service returned them.
            Grouping<Guest> group = _allGuests.FirstOrDefault(v => v.LongName == value.TableName);
            if (group == null)
            {
                group = new Grouping<Guest>(value.TableName);
                _allGuests.Add(group);
            }

            // Adding guest; guests without a phone are never taken for duplicates of each other
            if (value.Phone == null || group.All(v => v.Phone != value.Phone)) // Forbid duplication
            {
                if (insert)
                    group.Insert(0, value);
                else
                    group.Add(value);
            }
        }

        private void ApplyFilter()
        {
            try
            {
                if (string.IsNullOrEmpty(SearchText))
                    Guests = new ObservableCollection<Grouping<Guest>>(_allGuests);

                else
                {
				    // A search of "  Ann " becomes "ann". A search made only of spaces trims to
				    // "", which every non-null field contains, so nearly every group stays.
				    string searchValue = SearchText.Trim().ToLowerInvariant();
                    // A group is kept whole if any of its guests matches any field, so
                    // non-matching guests at that table still appear; a null field simply does not
                    // match.
                    var result = _allGuests.Where(g =>
                        g.Any(v => (v.Email?.ToLowerInvariant().Contains(searchValue) ?? false) ||
                                   (v.TableName?.ToLowerInvariant().Contains(searchValue) ?? false) ||
                                   (v.FirstName?.ToLowerInvariant().Contains(searchValue) ?? false) ||
                                   (v.LastName?.ToLowerInvariant().Contains(searchValue) ?? false) ||
                                   (v.Phone?.ToLowerInvariant().Contains(searchValue) ?? false) ||
                                   (v.Address?.ToLowerInvariant().Contains(searchValue) ?? false) ||
                                   (v.Notes?.ToLowerInvariant().Contains(searchValue) ?? false)));
                    
                    Guests = new ObservableCollection<Grouping<Guest>>(result);
                }
			}
			catch { }
		}

        private async void RefreshContent()
        {
            // This guard stops a second pull-to-refresh from starting a load while one is running.
            if (IsBusy)
                return;

            try
            {
                // The refresh indicator and the loading state are both released in finally, even
                // if the load throws.
                StartRefreshing();
                BeginLoading();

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

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
            // Filtering runs before the notification passes on, so Guests is already updated for
            // each change of the search text.
            if (propertyName == nameof(SearchText))
                ApplyFilter();

            base.OnPropertyChanged(propertyName);
		}

        private void OnGuestChanged(EntityChangedEvent<Guest> args)
        {
            // The event's payload is ignored; any change triggers a full refetch of every guest.
            Task.Run(() =>
            {
                try
                {
                    BeginLoading();

                    // Blocking on Result is done inside Task.Run, so the waiting happens on a pool
                    // thread rather than on the event's publishing thread.
                    IEnumerable<Guest> guests = ServiceProvider.GetGuests().Result;

                    // The groups are rebuilt on the main thread, where a load or the filter reads
                    // them, and Guests, bound to the view, is built there too.
                    RunOnMainThread(() =>
                    {
                        _allGuests = new List<Grouping<Guest>>();
                        _guests = null;

                        foreach (Guest guest in guests)
                            RegisterGuest(guest);

                        ApplyFilter();
                    });
                }
                finally
                {
                    EndLoading();
                }
            });
        }

        public override void Destroy()
        {
            // After Destroy, guest-change events no longer reach this instance.
            Aggregator.GetEvent<GuestChangedEvent>().Unsubscribe(OnGuestChanged);
            base.Destroy();
        }

        /// <summary>
        /// Each command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public DelegateCommand SearchCommand => _searchCommand ?? (_searchCommand = new DelegateCommand(ApplyFilter));
        public DelegateCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new DelegateCommand(RefreshContent));
        public DelegateCommand<ItemTappedEventArgs> GoToGuestEditPage => _goToGuestEditPage ?? (_goToGuestEditPage = new DelegateCommand<ItemTappedEventArgs>(async selected =>
		{
            // If the tapped item is not a Guest, the page is opened with a null guestId.
            Guest guest = selected.Item as Guest;
			var parameters = new NavigationParameters
			{
				{ "guestId", guest?.Id }
			};
			await NavigationService.NavigateToAsync<GuestViewModel>(parameters).ConfigureAwait(false);
		}));

        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(async () =>
		{
			var parameters = new NavigationParameters
			{
				{ "guestId", null }
			};
			await NavigationService.NavigateToAsync<GuestEditViewModel>(parameters).ConfigureAwait(false);
		}));

        public DelegateCommand ScanTableCommand => _scanTableCommand ?? (_scanTableCommand = new DelegateCommand(async () =>
        {
            var scannerPage = new ZXingScannerPage { Title = SR.label_scanning_table };
            
            scannerPage.OnScanResult += async (result) =>
            {
                // Scanning is stopped before navigating, so further reads of the code do not start
                // more navigations.
                scannerPage.IsScanning = false;
                await RunOnMainThreadAsync(async () =>
                {
                    // The scanner page is popped first, so going back from the guest page returns
                    // to this list.
                    await NavigationService.PopAsync(true);
                    var parameters = new NavigationParameters
                    {
                        { "guestId", result.Text }
                    };
                    await NavigationService.NavigateToAsync<GuestViewModel>(parameters).ConfigureAwait(false);
                }).ConfigureAwait(false);
            };
            await NavigationService.PushAsync(scannerPage, true).ConfigureAwait(false);
        }));
    }
}
