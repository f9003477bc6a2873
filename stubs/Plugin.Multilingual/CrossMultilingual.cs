// Stand-in for Plugin.Multilingual (not served by any registry here): gives the culture of this process's user interface.
using System.Globalization;

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static MultilingualImplementation Current { get; } = new MultilingualImplementation();
    }

    public sealed class MultilingualImplementation
    {
        internal MultilingualImplementation()
        {
        }

        public CultureInfo DeviceCultureInfo => CultureInfo.CurrentUICulture;

        public CultureInfo CurrentCultureInfo => CultureInfo.CurrentUICulture;
    }
}
