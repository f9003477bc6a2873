/*
 * A XAML markup extension that turns its Source into an image. A string is read as a file path, a
 * byte array goes through AsImageSource, and any other value or any exception gives null.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Wedding.Extensions
{
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public object Source { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                if (Source == null || (!(Source is byte[]) && !(Source is string)))
                    return null;

                if (Source is string path)
                    return ImageSource.FromFile(path);

                return ((byte[])Source).AsImageSource();
            }
            catch
            {
                return null;
            }
        }
    }
}
