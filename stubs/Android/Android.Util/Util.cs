// Stand-in for Android.Util (the Android host): the log keeps its lines in Log.Lines, and the
// display has a density of 3 (a 1080 x 1920 phone).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Util
{
    public static class Log
    {
        private static readonly AppendOnlyList<string> _lines = new AppendOnlyList<string>();

        /// <summary>
        /// Every line logged so far, oldest first, like "E/IR: message".
        /// </summary>
        public static IReadOnlyList<string> Lines => _lines;

        public static void Debug(string tag, string format, params object[] args) => Write("D", tag, format, args);

        public static void Info(string tag, string format, params object[] args) => Write("I", tag, format, args);

        public static void Warn(string tag, string format, params object[] args) => Write("W", tag, format, args);

        public static void Error(string tag, string format, params object[] args) => Write("E", tag, format, args);

        /// <summary>
        /// The message, then the throwable with its stack trace on the lines below, as Android
        /// writes it.
        /// </summary>
        public static void Error(string tag, Java.Lang.Throwable tr, string msg) => Write("E", tag, msg + Environment.NewLine + tr, null);

        private static void Write(string level, string tag, string format, object[] args)
        {
            var message = args == null || args.Length == 0 ? format : string.Format(format, args);
            _lines.Add(level + "/" + tag + ": " + message);
        }
    }

    public interface IAttributeSet
    {
    }

    public class DisplayMetrics
    {
        public float Density { get; } = 3;
    }

    public enum ComplexUnitType
    {
        Dip = 1
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => value * metrics.Density;
    }
}
