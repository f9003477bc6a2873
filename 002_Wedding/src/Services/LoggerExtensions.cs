/*
 * Adds level-named shortcuts over ILoggerFacade.Log, plus two helpers that walk an exception's
 * InnerException chain down to its deepest cause.
 */
using System;

namespace Wedding.Services
{
    public static class LoggerExtensions
    {
        public static void LogDebug(this ILoggerFacade logger, string format, params object[] args)
        {
            // The args pass through unchanged, so formatting is left to the Log implementation,
            // such as DebugLogger's.
            logger.Log(LogCategory.Debug, format, args);
        }

        public static void LogInfo(this ILoggerFacade logger, string format, params object[] args)
        {
            logger.Log(LogCategory.Info, format, args);
        }

        public static void LogWarn(this ILoggerFacade logger, string format, params object[] args)
        {
            logger.Log(LogCategory.Warning, format, args);
        }

        public static void LogError(this ILoggerFacade logger, string format, params object[] args)
        {
            logger.Log(LogCategory.Error, format, args);
        }

        public static void LogException(this ILoggerFacade logger, Exception ex)
        {
            // Logs the full ToString of the outer exception, inner exceptions included, unlike
            // Extract, which keeps only the innermost one.
            logger.Log(LogCategory.Error, ex.ToString());
        }

        internal static string Extract(this Exception exception)
        {
            var ex = exception;
            // For example, a wrapper around a wrapper around a FormatException ends on the
            // FormatException; an exception with no inner one is used as it is.
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex.ToString();
        }

        internal static string ExtractMessage(this Exception exception)
        {
            var ex = exception;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex.Message;
        }
    }
}
