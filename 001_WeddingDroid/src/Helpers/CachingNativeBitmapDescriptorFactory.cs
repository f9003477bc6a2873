using System.Collections.Concurrent;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.GoogleMaps.Android.Factories;
using NativeBitmapDescriptor = Android.Gms.Maps.Model.BitmapDescriptor;

namespace Wedding.Droid.Helpers
{
    /// <summary>
    /// Builds each marker icon's native descriptor once per descriptor id and hands out the same
    /// one afterwards. A descriptor without an id is built anew every time.
    /// </summary>
    public sealed class CachingNativeBitmapDescriptorFactory : IBitmapDescriptorFactory
    {
        private readonly ConcurrentDictionary<string, NativeBitmapDescriptor> _cache = new ConcurrentDictionary<string, NativeBitmapDescriptor>();

        public NativeBitmapDescriptor ToNative(BitmapDescriptor descriptor)
        {
            if (descriptor.Id == null)
            {
                return DefaultBitmapDescriptorFactory.Instance.ToNative(descriptor);
            }

            return _cache.GetOrAdd(descriptor.Id, _ => DefaultBitmapDescriptorFactory.Instance.ToNative(descriptor));
        }
    }
}
