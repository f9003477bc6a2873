/*
 * Lists guest wishes for a page, keeping the full loaded set in _allWishes and showing a
 * search-filtered view of it in the bound Wishes collection. Navigating to the page loads the
 * wishes once, and loads them again when a "reload" parameter is true or the refresh command runs.
 * Later additions, edits and removals arrive as WishesChangedEvent messages and are merged into
 * _allWishes. Every change of the full set or of SearchText runs ApplyFilter to rebuild the
 * visible list. Commands open the detail view model for a tapped wish, or the edit view model with
 * no wishesId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Wedding.Infrastructure.Commands;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Navigation;
using Wedding.Helpers;
using Wedding.Services;
using Wedding.Resources;
using Wedding.Infrastructure.Models;
using Xamarin.Forms;

namespace Wedding.ViewModels.Common
{
    public class WishesViewModel : NavigationServiceViewModel
    {
        /// <summary>
        /// _wishes is what the page binds to; _allWishes stays the unfiltered source and is null
        /// until the first load finishes.
        /// </summary>
        ObservableCollection<WishesEntry> _wishes;
        List<WishesEntry> _allWishes;
        bool _canAddNew;
        string _searchText;

        DelegateCommand _searchCommand;
        DelegateCommand _refreshCommand;
        DelegateCommand<ItemTappedEventArgs> _goToWishesEntryEditPage;
        DelegateCommand _addCommand;

        public WishesViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger, IReportServiceProvider serviceProvider)
            : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Icon = "ic_action_checked.png";

            // Only non-admins can add new wish entries.
            CanAddNew = !UserHelper.IsAdmin(serviceProvider.ConnectedGuest);

            Title = UserHelper.IsAdmin(serviceProvider.ConnectedGuest) ? SR.label_all_wishes : SR.label_the_wishes;

            #region Aggregator Subscriptions            

            // Change events are handled on the UI thread, where _allWishes is loaded and
            // filtered.
            Aggregator.GetEvent<WishesChangedEvent>().Subscribe(
                OnWishesEntryChanged, ThreadOption.UIThread);

            #endregion
        }

        public ObservableCollection<WishesEntry> Wishes
        {
            get { return _wishes; }
            set { SetProperty(ref _wishes, value); }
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
                BeginLoading();
                // The "reload" value is cast to bool, so a non-bool value throws, lands in the
                // catch below and leaves the current list in place.
                await LoadContent(parameters.ContainsKey("reload") && (bool)parameters["reload"]);
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
            finally
            {
                // Loading ends once the wishes have arrived.
                EndLoading();
            }

            // This runs after the finally and outside the try, so the base handler still runs when
            // loading failed, and its own errors are not caught here.
            await base.OnNavigatedTo(parameters);
        }

        async Task LoadContent(bool force)
        {
            // An empty list counts as not loaded, so a page with no wishes fetches them again on
            // every navigation.
            if (_wishes != null && _wishes.Count > 0 && !force)
            {
                // Skip reload and use in-memory values.
                return;
            }

            // Resumes on the caller's (the UI) thread, where ApplyFilter updates the bound list.
            var wishes = await ServiceProvider.GetWishes(true);
            // Copying into a new List means the later in-place edits from change events leave the
            // sequence the service returned untouched.
            _allWishes = new List<WishesEntry>(wishes);

            ApplyFilter();
        }

        void ApplyFilter()
        {
            // Any failure is swallowed. For example, a search before the first load hands Where a
            // null _allWishes, which throws ArgumentNullException, and the list simply stays as it
            // is.
            try
            {
                if (Wishes == null)
                    Wishes = new ObservableCollection<WishesEntry>();

                if (String.IsNullOrEmpty(SearchText))
                {
                    Wishes.UpdateContent(_allWishes);
                }
                else
                {
                    // For example, SearchText " Anna " becomes "anna" and matches a wish whose
                    // GuestName is "Anna Smith" or whose Content contains "anna" in any letter
                    // case.
                    var searchValue = SearchText.Trim().ToLowerInvariant();
                    var filteredWishes = _allWishes.Where(v => (v.Content != null && v.Content.ToLowerInvariant().Contains(searchValue)) ||
                                                             (v.GuestName != null && v.GuestName.ToLowerInvariant().Contains(searchValue)));

                    Wishes.UpdateContent(filteredWishes);
                }
            }
            catch
            {
            }
        }

        async void RefreshContent()
        {
            // Returns at once while IsBusy is set, so a refresh command during a load does not
            // start a second fetch.
            if (IsBusy) return;

            try
            {
                StartRefreshing();
                BeginLoading();
                await LoadContent(force: true);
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

        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Filtering runs before the change is announced, so listeners of SearchText already
            // see the filtered list.
            if (propertyName == nameof(SearchText))
                ApplyFilter();

            base.OnPropertyChanged(propertyName);
        }

        void OnWishesEntryChanged(EntityChangedEvent<WishesEntry> args)
        {
            // Before the first load there is no list to update; that load brings the change.
            if (_allWishes == null)
                return;

            try
            {
                BeginLoading();

                // Update content
                if (args.ChangeType == Plugin.CloudFirestore.DocumentChangeType.Added)
                {
                    // An entry that a reload already brought is not listed twice.
                    _allWishes.RemoveAll(v => v.Id == args.Entity.Id);
                    // Inserting at index 0 puts the newest entry first in the list.
                    _allWishes.Insert(0, args.Entity);
                }
                else if (args.ChangeType == Plugin.CloudFirestore.DocumentChangeType.Removed)
                {
                    // Matched by Id, as modified entries are, since the incoming entity is a new
                    // instance.
                    _allWishes.RemoveAll(v => v.Id == args.Entity.Id);
                }
                else if (args.ChangeType == Plugin.CloudFirestore.DocumentChangeType.Modified)    // Update
                {
                    // A modified entry is removed and put back at the top, so an edit also moves
                    // it first; if it was not in the list, it is simply added.
                    var value = _allWishes.FirstOrDefault(v => v.Id == args.Entity.Id);

                    if (value != null)
                        _allWishes.Remove(value);

                    _allWishes.Insert(0, args.Entity);
                }

                RunOnMainThread(ApplyFilter);
            }
            finally
            {
                EndLoading();
            }
        }

        /// <summary>
        /// Unsubscribing before base.Destroy keeps change events from reaching this instance after
        /// it is torn down.
        /// </summary>
        public override void Destroy()
        {
            // Unregister event subscription.
            Aggregator.GetEvent<WishesChangedEvent>().Unsubscribe(OnWishesEntryChanged);

            // Clear self.
            base.Destroy();
        }

        #region Commands

        /// <summary>
        /// Each command is built on first access and reused after that.
        /// </summary>
        public DelegateCommand SearchCommand =>
             _searchCommand ?? (_searchCommand = new DelegateCommand(ApplyFilter));

        public DelegateCommand RefreshCommand =>
             _refreshCommand ?? (_refreshCommand = new DelegateCommand(RefreshContent));

        public DelegateCommand<ItemTappedEventArgs> GoToWishesEntryEditPage =>
            _goToWishesEntryEditPage ?? (_goToWishesEntryEditPage = new DelegateCommand<ItemTappedEventArgs>(async (selected) =>
            {
                // A tapped item that is not a WishesEntry gives a null sel, and a null wishesId is
                // then sent.
                var sel = selected.Item as WishesEntry;
                var navParams = new NavigationParameters
                {
                    { "wishesId", sel?.Id }
                };
                await NavigationService.NavigateToAsync<WishesEntryViewModel>(navParams).ConfigureAwait(false);
            }));

        public DelegateCommand AddCommand =>
             _addCommand ?? (_addCommand = new DelegateCommand(async () =>
             {
                // Adding goes to the edit view model rather than the detail one, with the wishesId
                // key present but null.
                var navParams = new NavigationParameters
                 {
                    { "wishesId", null }
                 };
                 await NavigationService.NavigateToAsync<WishesEditViewModel>(navParams).ConfigureAwait(false);
             }));

        #endregion
    }
}
