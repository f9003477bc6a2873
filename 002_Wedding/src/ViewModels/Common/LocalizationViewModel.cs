/*
 * Sets up a map for one event or for all events. The constructor seeds a single pin at a fixed
 * start position with a close camera. OnNavigatedTo then replaces it: with an eventId it shows
 * that event's pin at the close zoom. Otherwise it loads the events (only the visible ones for
 * non-admins), pins each distinct coordinate and frames the first pin at the wider zoom. The
 * chosen camera is stored in InitialCamera and also applied to a LocalizationPage that is already
 * on screen.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Wedding.Views.Common;
using Wedding.Helpers;

namespace Wedding.ViewModels.Common
{
    public class LocalizationViewModel : NavigationServiceViewModel
    {
        #region Fields

        private ObservableCollection<Location> _locations;
        private CameraUpdate _initialCamera;
        private CameraPosition _cameraPosition;
        private Event _selectedEvent;

        /// <summary>
        /// Default map centre, used until events are loaded and kept when the event list yields no
        /// locations.
        /// </summary>
        private static readonly Position  StartPosition = new Position(5.422446, 10.439969);
        /// <summary>
        /// Zoom 13 frames the first of several pins, and zoom 16 closes in on a single one. The
        /// tilt of 25 is used for every camera.
        /// </summary>
        private static readonly int MAP_ALL_ZOOM_FACTOR = 13;
        private static readonly int MAP_ZOOM_FACTOR = 16;
        private static readonly int MAP_TILT_FACTOR = 25;  

        #endregion

        public LocalizationViewModel(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, 
            ILoggerFacade logger, IReportServiceProvider serviceProvider) : base(dialogService, navigationService, aggregator, logger, serviceProvider)
        {
            Title = SR.label_localization;
            Icon = "ic_action_sendpayment.png";

            Locations = new ObservableCollection<Location>
            {
                new Location(SR.label_civil_wedding, StartPosition)
            };
            // CameraPosition takes target, zoom, bearing and tilt, so the map starts north-up at
            // zoom 16 with a tilt of 25.
            CameraPosition = new CameraPosition(StartPosition, MAP_ZOOM_FACTOR, 0, MAP_TILT_FACTOR);
            InitialCamera = CameraUpdateFactory.NewCameraPosition(CameraPosition);
        }

        #region Properties

        public ObservableCollection<Location> Locations
        {
            get { return _locations; }
            set { SetProperty(ref _locations, value); }
        }

        public CameraUpdate InitialCamera
        {
            get { return _initialCamera; }
            set { SetProperty(ref _initialCamera, value); }
        }

        public CameraPosition CameraPosition 
        {
            get { return _cameraPosition; }
            set { SetProperty(ref _cameraPosition, value); }
        }

        public Event SelectedEvent 
        {
            get { return _selectedEvent; }
            set { SetProperty(ref _selectedEvent, value); }
        }

        #endregion

        #region Overrides

        protected override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a non-empty string eventId triggers a lookup. An unknown id gives null and
            // falls through to the all-events view.
            var eventId = parameters.ContainsKey("eventId") ? parameters["eventId"] as string : null;
            SelectedEvent = !string.IsNullOrEmpty(eventId) ? await ServiceProvider.GetEvent(eventId).ConfigureAwait(false) : null;

            // By default, if not selected any event the we consider to show all events location
            if (SelectedEvent == null)
            {
                var events = (await ServiceProvider.GetEvents(visibleOnly: !UserHelper.IsAdmin(ServiceProvider.ConnectedGuest)).ConfigureAwait(false)).ToList();
                
                // Save all locations
                var locations = new ObservableCollection<Location>();
                foreach (var e in events)
                {
                    // Avoids duplicates
                    if (locations.Any(v => v.Position.Latitude == e.Location.Latitude && v.Position.Longitude == e.Location.Longitude))
                        continue;

                    // Coordinates are compared exactly. Two events at the same point share one pin
                    // carrying the earlier event's title, while points that differ in any digit
                    // get separate pins.
                    locations.Add(new Location(e.FormattedTitle, new Position(e.Location.Latitude, e.Location.Longitude)));
                }

                // Assign the first event, if any
                SelectedEvent = events.FirstOrDefault();

                // SelectedEvent is already the first event, or null when there are none. With no
                // locations, the constructor's pin and camera stay in place.
                if (locations.Any())
                {
                    Locations = locations;
                    CameraPosition = new CameraPosition(Locations.First().Position, MAP_ALL_ZOOM_FACTOR, 0, MAP_TILT_FACTOR);
                }
            }
            else
            {
                Locations = new ObservableCollection<Location>
                {
                    new Location(SelectedEvent.FormattedTitle, new Position(SelectedEvent.Location.Latitude, SelectedEvent.Location.Longitude))
                };
                CameraPosition = new CameraPosition(Locations.First().Position, MAP_ZOOM_FACTOR, 0, MAP_TILT_FACTOR);
                // The page title names the event only in this single-event case.
                Title = SR.label_localization + ": " + SelectedEvent.FormattedTitle;
            }

            // Rebuilt from whichever CameraPosition was kept or chosen above.
            InitialCamera = CameraUpdateFactory.NewCameraPosition(CameraPosition);
            var navigationPage = App.Current.MainPage as NavigationPage;
            if (navigationPage != null)
            {
                // When the map page is already the current page of a NavigationPage root, its
                // camera is moved directly on the main thread. Otherwise only the InitialCamera
                // property carries the new view.
                var localizationPage = navigationPage.CurrentPage as LocalizationPage;
                if (localizationPage != null)
                    RunOnMainThread(() => localizationPage.MoveMapCamera(InitialCamera));
            }

            EndLoading();

            await base.OnNavigatedTo(parameters);
        }
        #endregion
    }
}
