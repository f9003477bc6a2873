using System;
using System.Globalization;

namespace Wedding.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Limits the value to the range min..max.
        /// </summary>
        public static double Clamp(this double value, double min, double max) =>
            Math.Min(Math.Max(value, min), max);

        /// <summary>
        /// Whole number with its thousands grouped by spaces: 1234567.8 gives "1 234 568".
        /// </summary>
        public static string FormatThousands(this double value) =>
            value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', ' ');
    }
}
