/*
 * Declares a logging contract with four severity levels; only Error also accepts an Exception
 * directly.
 */
using System;

namespace DaldaLia.M5.VideoSystems.VideoSystemContract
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
