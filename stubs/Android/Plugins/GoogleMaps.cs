// Stand-in for the Android side of Xamarin.Forms.GoogleMaps and for Android.Gms.Maps.Model (the
// Android host): Init takes the platform config; the default factory turns a marker icon into a
// native descriptor, which draws nothing here.
using Android.App;
using Android.OS;
using Xamarin.Forms.GoogleMaps.Android;

namespace Android.Gms.Maps.Model
{
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
    }
}

namespace Xamarin.Forms.GoogleMaps.Android.Factories
{
    using NativeBitmapDescriptor = global::Android.Gms.Maps.Model.BitmapDescriptor;

    public interface IBitmapDescriptorFactory
    {
        NativeBitmapDescriptor ToNative(BitmapDescriptor descriptor);
    }

    public sealed class DefaultBitmapDescriptorFactory : IBitmapDescriptorFactory
    {
        public static DefaultBitmapDescriptorFactory Instance { get; } = new DefaultBitmapDescriptorFactory();

        public NativeBitmapDescriptor ToNative(BitmapDescriptor descriptor) => new NativeBitmapDescriptor();
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    public sealed class PlatformConfig
    {
        public Factories.IBitmapDescriptorFactory BitmapDescriptorFactory { get; set; }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static void Init(Activity activity, Bundle bundle, PlatformConfig config)
        {
        }
    }
}
