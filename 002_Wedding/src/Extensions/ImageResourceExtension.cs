using System;
using Xamarin.Forms.Xaml;
using System.IO;
using Xamarin.Forms;

namespace Wedding.Extensions
{
    /// <summary>
    /// XAML markup extension. Source can be set as element content.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public object Source { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                // Only a file path or raw bytes are accepted; anything else gives no image.
                if (Source == null || (!(Source is byte[]) && !(Source is string)))
                    return null;

                if (Source is string path)
                    return ImageSource.FromFile(path);

                var bytes = (byte[])Source;

                var stream = new MemoryStream(bytes);

                // The stream is created once, outside the factory, so every call to the factory
                // returns that same instance.
                return ImageSource.FromStream(() => stream);
            }
            catch
            {
                return null;
            }
        }
    }
}
