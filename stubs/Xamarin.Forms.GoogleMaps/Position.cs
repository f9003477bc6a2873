// Stand-in for Xamarin.Forms.GoogleMaps (not served by any registry here): a point on the map.
namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Two positions are equal when their latitudes and longitudes are.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
