/*
 * Shows a searchable list of events: the full list is fetched from the report service, ordered by
 * Index and kept in _allEvents, and the bound Events collection is refilled from it through
 * ApplyFilter whenever the search text changes, a load finishes or a change notification arrives.
 * Navigation loads only when the list is empty or a "reload" parameter is true, and the refresh
 * command always forces a new fetch. Remote add, remove and modify notifications edit _allEvents
 * in place, putting new and changed items at the top. Commands open the calendar, map, text
 * location and single-event pages, and Destroy unsubscribes from the change events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FFImageLoading;
using Plugin.CloudFirestore;
using Wedding.Helpers;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels.Common
{
    public class EventsViewModel : NavigationServiceViewModel
    {
        /// <summary>
        /// Created once and then refilled through UpdateContent, so the view keeps one collection
        /// instance.
        /// </summary>
        private ObservableCollection<Event> _events;
        /// <summary>
        /// Master list that filtering reads from; null until the first load, which OnEventChanged
        /// checks.
        /// </summary>
        private List<Event>                 _allEvents;
        private bool                        _canAddNew;
        private string                      _searchText;
        private DelegateCommand             _addCommand;
        private DelegateCommand             _searchCommand;
        private DelegateCommand             _refreshCommand;
        private DelegateCommand<ItemTappedEventArgs> _openEventPage;

        public EventsViewModel(
            IDialogService                  dialogService,
            INavigationService              navigationService,
            IEventAggregator                aggregator,
            ILoggerFacade                   logger,
            IReportServiceProvider          serviceProvider)
            : base(
                   dialogService,
                   navigationService,
				   aggregator,
				   logger,
                   serviceProvider)
        {
            Title = SR.label_events;
            Icon = "ic_action_calendar.png";

            CalendarCommand = new DelegateCommand(async () =>
            {
                // Navigation is marshalled to the main thread; OpenMapCommand below navigates
                // directly with a null "eventId" instead.
                await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<CalendarViewModel>()).ConfigureAwait(false);
            });
            OpenMapCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters();
                parameters.Add("eventId", null);

                await NavigationService.NavigateToAsync<LocalizationViewModel>(parameters).ConfigureAwait(false);
            });
            OpenTextLocationCommand = new DelegateCommand(async () =>
            {
                await RunOnMainThreadAsync(() => NavigationService.NavigateToAsync<TextLocationViewModel>()).ConfigureAwait(false);
            });

            // Computed once at construction, so a guest who connects or gains admin rights later
            // does not change it for this instance.
            CanAddNew = serviceProvider.ConnectedGuest != null && UserHelper.IsAdmin(serviceProvider.ConnectedGuest);

            // Change notifications are handled on the UI thread, where the events are loaded and
            // filtered.
            Aggregator.GetEvent<EventChangedEvent>().Subscribe(OnEventChanged, ThreadOption.UIThread);
        }

        public ObservableCollection<Event> Events
        {
            get { return _events; }
            set { SetProperty(ref _events, value); }
        }
        public bool CanAddNew
        {
            get { return _canAddNew; }
            set { SetProperty(ref _canAddNew, value); }
        }
        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }
        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Paired with the EndLoading in finally, so loading ends even when the load throws
                // or the "reload" value is not a bool and the cast fails; such exceptions are
                // logged and navigation still continues.
                BeginLoading();
                // Loading ends once the events have arrived.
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

        private async Task LoadContent(bool force)
        {
            // Skips the fetch when events are already shown and no reload is asked for; for
            // example, returning to the page without "reload" keeps the current list, while
            // "reload" set to true or a refresh fetches again.
            if (_events != null && _events.Count != 0 && !force)
            {
                return;
            }

            // The argument is true for non-admins, so they and admins may get different event sets
            // from the service. Resumes on the caller's (the UI) thread, where the list is filtered.
            var events = await ServiceProvider.GetEvents(!UserHelper.IsAdmin(ServiceProvider.ConnectedGuest));

            // Sorting by Index here fixes the base order; later change notifications insert at
            // position 0 without sorting again.
            _allEvents = events.OrderBy(v => v.Index).ToList();

            ApplyFilter();
        }

        private void ApplyFilter()
        {
            try
            {
                if (Events == null)
                {
                    Events = new ObservableCollection<Event>();
                }

                // A null or empty search shows every event in _allEvents order.
                if (string.IsNullOrEmpty(SearchText))
                {
                    Events.UpdateContent(_allEvents);
                    return;
                }

                // Trimmed and lower-cased once; for example "  Dinner " becomes "dinner" and
                // matches a title such as "Wedding Dinner", since titles, content and notes are
                // lower-cased the same way before Contains.
                string searchValue = SearchText.Trim().ToLowerInvariant();

                var result = _allEvents.Where(v =>
                                              v.FormattedTitle.ToLowerInvariant().Contains(searchValue) ||
                                              v.FormattedContent.ToLowerInvariant().Contains(searchValue) ||
                                              ( v.Notes != null && v.Notes.ToLowerInvariant().Contains(searchValue) ));

                Events.UpdateContent(result);
            }
            catch
            {

            }
        }
        private async void RefreshContent()
        {
            // Returns at once while IsBusy is true, so a refresh that arrives during a busy state
            // starts no second fetch.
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
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
            finally
            {
                // Ends loading before the refresh indicator is stopped, the reverse of the order
                // in which they were started.
                EndLoading();
                StopRefreshing();
            }
        }
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Filters on every SearchText change, before subscribers are notified, so the list
            // follows typing without the search command.
            if ( propertyName == nameof(SearchText) )
            {
                ApplyFilter();
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Keeps _allEvents in step with remote changes and then filters again, on the main thread.
        /// </summary>
        private void OnEventChanged(EntityChangedEvent<Event> args)
        {
            // Before the first load there is no list to update; that load brings the change.
            if (_allEvents == null)
            {
                return;
            }

            try
            {
                BeginLoading();

                if (args.ChangeType == DocumentChangeType.Added)
                {
                    // New events go first so they show at the top, before the Index ordering; one
                    // that a reload already brought is not listed twice.
                    _allEvents.RemoveAll(v => v.Id == args.Entity.Id);
                    _allEvents.Insert(0, args.Entity);
                }
                else if (args.ChangeType == DocumentChangeType.Removed)
                {
                    // Matched by Id, as modified events are, since the incoming entity is a new
                    // instance.
                    _allEvents.RemoveAll(v => v.Id == args.Entity.Id);
                }
                else if (args.ChangeType == DocumentChangeType.Modified)
                {
                    // A modified event replaces its old copy and moves to the top, like an added
                    // one; when no copy is found it is simply inserted.
                    var item = _allEvents.FirstOrDefault(v => v.Id == args.Entity.Id);
                    if (item != null)
                    {
                        _allEvents.Remove(item);
                    }
                    _allEvents.Insert(0, args.Entity);
                }

                // _allEvents is edited first and the bound list is refilled from it afterwards.
                RunOnMainThread(ApplyFilter);
            }
            finally
            {
                EndLoading();
            }
        }
        public override void Destroy()
        {
            // Matches the subscription in the constructor so the aggregator no longer calls into
            // this instance.
            Aggregator.GetEvent<EventChangedEvent>().Unsubscribe(OnEventChanged);

            base.Destroy();
        }

        public DelegateCommand SearchCommand => _searchCommand ?? (_searchCommand = new DelegateCommand(ApplyFilter));
        public DelegateCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new DelegateCommand(RefreshContent));

        public DelegateCommand CalendarCommand { get; }
        public DelegateCommand<ItemTappedEventArgs> OpenEventPage => _openEventPage ?? (_openEventPage = new DelegateCommand<ItemTappedEventArgs>(async (selected) =>
        {
            if (ServiceProvider.ConnectedGuest == null)
            {
                return;
            }

            // A tapped item that is not an Event gives null here, and the navigation then carries
            // a null eventId, as AddCommand does.
            var item = selected.Item as Event;

            var parameters = new NavigationParameters();
            parameters.Add("eventId", item?.Id);

            await NavigationService.NavigateToAsync<EventViewModel>(parameters).ConfigureAwait(false);
        }));
        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(async () =>
        {
            var parameters = new NavigationParameters();
            parameters.Add("eventId", null);

            await NavigationService.NavigateToAsync<EventViewModel>(parameters).ConfigureAwait(false);
        }));
        public DelegateCommand OpenMapCommand { get; }
        public DelegateCommand OpenTextLocationCommand { get; }
    }
}
