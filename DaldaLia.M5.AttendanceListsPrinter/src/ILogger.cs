/*
 * Logging contract with one method per severity, from Fatal down to Debug.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    public interface ILogger
    {
        void Fatal(object message);
        void Error(object message);
        void Error(Exception exception);
        void Info(object message);
        void Debug(object message);
    }
}
