/*
 * Captures the window of the Activity last passed to SetActivity as PNG bytes. The root decor view
 * is drawn into an ARGB bitmap the size of the view, then compressed into a memory stream.
 * SetActivity must be called before Capture, otherwise the activity field is null and Capture
 * throws.
 */
using System.IO;
using Android.App;
using Android.Graphics;
using Wedding.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Wedding.Droid.Platform.ScreenshotService))]
namespace Wedding.Droid.Platform
{
    public class ScreenshotService : IScreenshotService
    {
        private Activity _currentActivity;

        public void SetActivity(Activity activity)
        {
            _currentActivity = activity;
        }

        public byte[] Capture()
        {
            var view = _currentActivity.Window.DecorView.RootView;
            using (var screenshot = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888))
            {
                var canvas = new Canvas(screenshot);
                view.Draw(canvas);
                using (MemoryStream stream = new MemoryStream())
                {
                    // PNG is lossless, so the quality argument has no effect on the output.
                    screenshot.Compress(Bitmap.CompressFormat.Png, 90, stream);
                    return stream.ToArray();
                }
            }
        }
    }
}
