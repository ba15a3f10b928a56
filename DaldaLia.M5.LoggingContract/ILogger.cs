using System;

namespace DaldaLia.M5.LoggingContract
{
    /// <summary>
    /// The logger that every part of M5 writes to; implemented by the log4net logger and the output-window logger.
    /// </summary>
    public interface ILogger
    {
        void Fatal(object message);
        void Error(object message);
        void Error(Exception exception);
        void Info(object message);
        void Debug(object message);
    }
}
