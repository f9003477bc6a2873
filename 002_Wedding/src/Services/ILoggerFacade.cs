using System;

namespace Wedding.Services
{
    public enum LogCategory
    {
        Debug,
        Info,
        Warning,
        Error
    }

    public interface ILoggerFacade
    {
        void Log(LogCategory category, string format, params object[] args);

        void LogException(Exception exception);
    }
}
