/*
 * Sets up the Google map declared in the page's XAML as a street map with traffic, gestures, zoom
 * controls and toolbar but no compass, and lets callers move its camera.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;

namespace Wedding.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalizationPage : ViewPage
    {
        public LocalizationPage()
        {
            // Must run first, because it creates the map field configured below.
            InitializeComponent();

            map.MapType = MapType.Street;
            map.IsTrafficEnabled = true;
            map.UiSettings.CompassEnabled = false;
            map.UiSettings.ScrollGesturesEnabled = true;
            map.UiSettings.ZoomGesturesEnabled = true;
            map.UiSettings.RotateGesturesEnabled = true;
            map.UiSettings.ZoomControlsEnabled = true;
            map.UiSettings.MapToolbarEnabled = true;
        }

        /// <summary>
        /// Hands the update straight to the map; the caller builds the target view.
        /// </summary>
        public void MoveMapCamera(CameraUpdate cameraUpdate)
        {
            map.MoveCamera(cameraUpdate);
        }
    }
}
