/*
 * Logs messages to the console as "Category: message" and forwards each one to the platform logger
 * obtained from App.Get at construction, if that call returned one.
 */
using System;

namespace Wedding.Services
{
    public class DebugLogger : ILoggerFacade
    {
        public DebugLogger()
        {
            // Create platform-specific logger.
            PlatformLogger = App.Get<ILoggerFacade>();
        }

        ILoggerFacade PlatformLogger { get; }

        public void LogException(Exception exception)
        {
            // Print in debug output
            Log(LogCategory.Error, exception.Extract() ?? exception.ToString());
        }

        public void Log(LogCategory category, string format, params object[] args)
        {
            // Formats only when arguments are given, so a braced text with no args, like "a {0}",
            // is printed as it is.
            var message = args != null && args.Length > 0 ? string.Format(format, args) : format;

            // Print in debug output
            Console.WriteLine(string.Format("{0}: {1}", category.ToString(), message));

            // Print in device output also
            PlatformLogger?.Log(category, message);
        }
    }
}
