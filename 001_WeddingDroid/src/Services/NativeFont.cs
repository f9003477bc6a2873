/*
 * Converts a size in density-independent pixels to physical pixels using the application's display
 * metrics. For example, 10 at density 2.0 gives 20.
 */
using Android.Util;
using Wedding.Droid.Services;
using Wedding.Services;
using Xamarin.Forms;
using Plugin.CurrentActivity;

[assembly: Dependency(typeof(NativeFont))]
namespace Wedding.Droid.Services
{

    public class NativeFont : INativeFont
    {
        public float GetFontSize(float size)
        {
            var metrics = global::Android.App.Application.Context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, size, metrics);
        }
    }
}
