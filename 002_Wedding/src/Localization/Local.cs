/*
 * Looks up localized strings and formats display text. GetSR and the XAML TranslateExtension both
 * read keys from the Wedding.Resources.SR resources for the culture reported by the Multilingual
 * plugin. The format properties and extension methods turn dates and prices into text.
 * TranslateExtension falls back to the key itself when no translation exists, then applies the
 * chosen case transform.
 */
using Plugin.Multilingual;
using System;
using System.Reflection;
using System.Text;
using Wedding.Extensions;
using Wedding.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Wedding.Localization
{
    public static class Local
    {
        public static string GetSR(string name)
        {
            var ci = CrossMultilingual.Current.CurrentCultureInfo;
            return SR.ResourceManager.GetString(name, ci);
        }

        public static string ShortDateTimeFormat
        {
            get { return "dd/MM/yyyy - H:mm"; }
        }

        public static string ShortDateFormat
        {
            get { return "dd/MM/yyyy"; }
        }

        public static string FullDateFormat
        {
            get { return "d MMM yyyy"; }
        }

        public static string FullDateTimeFormat
        {
            get { return "d MMM yyyy - H:mm"; }
        }

        public static string FormatPrice(this int value)
        {
            return FormatPrice((double)value);
        }

        public static string FormatPrice(this double value)
        {
            // Zero and negative amounts print as "0". For example, 1500 becomes the
            // FormatThousands text for 1500, then a space, then the label_fcfa_symbol resource.
            return (value <= 0 ? "0" : value.FormatThousands()) + " " + SR.label_fcfa_symbol;
        }

        public static string FormatString(this DateTime date, string format)
        {
            // This uses SR.Culture rather than the plugin's current culture, and it needs
            // SR.Culture to have been set because its DateTimeFormat is read here.
            return date.ToString(format, SR.Culture.DateTimeFormat);
        }

    }

    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "Wedding.Resources.SR";
        
        public string Text { get; set; }
        public TextTransform Transform { get; set; }

        /// <summary>
        /// The resource manager is built once on first use and shared by all instances.
        /// </summary>
        static readonly Lazy<System.Resources.ResourceManager> ResMgr = new Lazy<System.Resources.ResourceManager>(
            () => new System.Resources.ResourceManager(ResourceId,
                typeof(TranslateExtension).GetTypeInfo().Assembly));

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A markup extension with no Text yields an empty string rather than null.
            if (Text == null)
                return "";

            var ci = CrossMultilingual.Current.CurrentCultureInfo;
            var translation = ResMgr.Value.GetString(Text, ci) ?? Text;
            return TransformValue(translation);
        }

        private string TransformValue(string value)
        {
            switch (Transform)
            {
                case TextTransform.None:
                    return value;
                case TextTransform.Uppercase:
                    return value?.ToUpperInvariant();
                case TextTransform.Lowercase:
                // Lowercase shares the default branch, so any other Transform value also
                // lowercases.
                default:
                    return value?.ToLowerInvariant();
            }
        }

    }

}
