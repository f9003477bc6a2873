// Stand-in for Xamarin.Forms.GoogleMaps (not served by any registry here): a map that keeps its camera and the pins its template makes; nothing is drawn.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType
    {
        Street,
        Satellite,
        Hybrid,
        None
    }

    public class UiSettings
    {
        public bool CompassEnabled { get; set; }

        public bool ScrollGesturesEnabled { get; set; }

        public bool ZoomGesturesEnabled { get; set; }

        public bool RotateGesturesEnabled { get; set; }

        public bool ZoomControlsEnabled { get; set; }

        public bool MapToolbarEnabled { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty CameraPositionProperty = BindableProperty.Create(nameof(CameraPosition), typeof(CameraPosition), typeof(Map), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty InitialCameraUpdateProperty = BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map));
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Map), propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map), propertyChanged: OnItemTemplateChanged);

        /// <summary>
        /// MapType is a plain property here, so a binding cannot target it; the library backs it
        /// with a BindableProperty.
        /// </summary>
        public MapType MapType { get; set; }

        public bool IsTrafficEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>
        /// One pin per item of ItemsSource, made by ItemTemplate with the item as its BindingContext.
        /// </summary>
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>
        /// Where the camera is: the bound value, or the last MoveCamera (two-way by default, so a move reaches the binding's source).
        /// </summary>
        public CameraPosition CameraPosition
        {
            get { return (CameraPosition)GetValue(CameraPositionProperty); }
            set { SetValue(CameraPositionProperty, value); }
        }

        public CameraUpdate InitialCameraUpdate
        {
            get { return (CameraUpdate)GetValue(InitialCameraUpdateProperty); }
            set { SetValue(InitialCameraUpdateProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Only CameraPosition is set, at once, since there is no native map; in the library the
        /// call moves the native map's camera.
        /// </summary>
        public void MoveCamera(CameraUpdate cameraUpdate)
        {
            CameraPosition = cameraUpdate.CameraPosition;
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var map = (Map)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= map.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += map.OnCollectionChanged;
            }
            map.MakePins();
        }

        private static void OnItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Map)bindable).MakePins();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MakePins();
        }

        /// <summary>
        /// Any change to the source clears and rebuilds every pin; the library adds or removes only
        /// the pins of the changed items.
        /// </summary>
        private void MakePins()
        {
            Pins.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                var pin = (Pin)ItemTemplate.CreateContent();
                pin.BindingContext = item;
                Pins.Add(pin);
            }
        }
    }
}
