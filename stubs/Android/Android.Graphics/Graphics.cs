// Stand-in for Android.Graphics and Android.Graphics.Drawables (the Android host): bitmaps,
// canvases and paints accept the calls and draw nothing.
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(byte r, byte g, byte b, byte a)
        {
            _argb = a << 24 | r << 16 | g << 8 | b;
        }

        public static Color White => new Color(255, 255, 255, 255);

        public int ToArgb() => _argb;
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcIn = 5
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public enum Config
        {
            Argb8888 = 5
        }

        public enum CompressFormat
        {
            Png = 1
        }

        /// <summary>
        /// Width, height and config are ignored here, so a zero or negative size still gives a
        /// bitmap, whereas Android throws for it.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap();

        /// <summary>
        /// Writes nothing to the stream and returns true, whereas Android encodes the bitmap into
        /// it.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream) => true;
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap();
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }

        public bool AntiAlias { get; set; }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width() => Right - Left;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(Rect rect)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }
}
