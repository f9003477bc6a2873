using System;
using System.IO;
using Xamarin.Forms;

namespace Wedding.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Images are cached for 30 days.
        /// </summary>
        public static TimeSpan ImageCacheValidityTimeSpan => TimeSpan.FromDays(30);

        public static ImageSource LoadImage(byte[] bytes, string defaultImage)
        {
            try
            {   
                // No bytes falls back to the default image path.
                if (bytes == null || bytes.Length == 0)
                    return LoadImage(defaultImage);

                // Each call to the factory makes a new stream over the bytes, so the image can be
                // loaded more than once.
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            catch
            {
                // Any failure yields no image rather than an exception.
                return null;
            }
        }

        public static ImageSource LoadImage(string imagePath)
        {
            try
            {
                // A null or empty path gives no image.
                return string.IsNullOrEmpty(imagePath) ? null : ImageSource.FromFile(imagePath);
            }
            catch
            {
                return null;
            }
        }
    }
}
