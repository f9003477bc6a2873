/*
 * Builds image sources from bytes or from file paths. Null or empty bytes fall back to the default
 * image path, and an empty path or any exception gives null.
 */
using System;
using Wedding.Extensions;
using Xamarin.Forms;

namespace Wedding.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// A fixed 30-day period, created as a new TimeSpan each time it is read.
        /// </summary>
        public static TimeSpan ImageCacheValidityTimeSpan => TimeSpan.FromDays(30);

        public static ImageSource LoadImage(byte[] bytes, string defaultImage)
        {
            try
            {   
                if (bytes == null || bytes.Length == 0)
                    return LoadImage(defaultImage);

                return bytes.AsImageSource();
            }
            catch
            {
                return null;
            }
        }

        public static ImageSource LoadImage(string imagePath)
        {
            try
            {
                return string.IsNullOrEmpty(imagePath) ? null : ImageSource.FromFile(imagePath);
            }
            catch
            {
                return null;
            }
        }
    }
}
