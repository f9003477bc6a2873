/*
 * Writes app log entries to Android logcat under the fixed tag "IR". LogException converts the
 * .NET exception to a Java Throwable so logcat records its trace with the message. Log maps each
 * LogCategory to the logcat level of the same name, with args formatted into format.
 */
using Android.Util;
using Java.Lang;
using Wedding.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Wedding.Droid.Services.AndroidLogger))]
namespace Wedding.Droid.Services
{
    public class AndroidLogger : ILoggerFacade
    {
        private const string Tag = "IR";

        public void LogException(System.Exception exception)
        {
            var t = Throwable.FromException(exception);
            global::Android.Util.Log.Error(Tag, t, exception.Message);
        }

        public void Log(LogCategory category, string format, params object[] args)
        {
            // A category other than these four writes nothing.
            switch (category)
            {
                case LogCategory.Debug:
                    global::Android.Util.Log.Debug(Tag, format, args);
                    break;
                case LogCategory.Info:
                    global::Android.Util.Log.Info(Tag, format, args);
                    break;
                case LogCategory.Warning:
                    global::Android.Util.Log.Warn(Tag, format, args);
                    break;
                case LogCategory.Error:
                    global::Android.Util.Log.Error(Tag, format, args);
                    break;
            }
        }
    }
}
