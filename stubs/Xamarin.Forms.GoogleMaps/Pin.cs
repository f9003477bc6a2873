// Stand-in for Xamarin.Forms.GoogleMaps (not served by any registry here): a marker on the map, and the icon type the Android head's marker factory takes.
namespace Xamarin.Forms.GoogleMaps
{
    public class Pin : BindableObject
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin));
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    public class BitmapDescriptor
    {
        public string Id { get; set; }
    }
}
