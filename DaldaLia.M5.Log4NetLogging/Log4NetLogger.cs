/*
 * Adapts log4net to the logging contract: each level method forwards its message to one log4net
 * logger fetched in the constructor, and nothing reaches log4net when that level is switched off.
 */
using System;
using DaldaLia.M5.LoggingContract;
using log4net;

namespace DaldaLia.M5.Log4NetLogging
{
    /// <summary>
    /// Each call checks that the logger exists and that the level is enabled before logging.
    /// </summary>
    public class Log4NetLogger : ILogger
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so every call on an instance shares
        /// the same logger.
        /// </summary>
        private readonly ILog _log4NetInstance;

        public Log4NetLogger()
        {
            // All output is logged under this type, whichever class calls this.
            _log4NetInstance = LogManager.GetLogger(typeof(Log4NetLogger));
        }

        public void Fatal(object message)
        {
            if (_log4NetInstance != null && _log4NetInstance.IsFatalEnabled)
            {
                _log4NetInstance.Fatal(message);
            }
        }

        public void Error(object message)
        {
            if (_log4NetInstance != null && _log4NetInstance.IsErrorEnabled)
            {
                _log4NetInstance.Error(message);
            }
        }

        /// <summary>
        /// C# overload resolution picks this overload over Error(object) whenever the argument's
        /// static type is Exception.
        /// </summary>
        public void Error(Exception exception)
        {
            if (_log4NetInstance != null && _log4NetInstance.IsErrorEnabled)
            {
                // The exception's message becomes the log text, and the exception itself is passed
                // as the second argument so log4net can record it alongside that text.
                _log4NetInstance.Error(exception.Message, exception);
            }
        }

        public void Info(object message)
        {
            if (_log4NetInstance != null && _log4NetInstance.IsInfoEnabled)
            {
                _log4NetInstance.Info(message);
            }
        }

        public void Debug(object message)
        {
            if (_log4NetInstance != null && _log4NetInstance.IsDebugEnabled)
            {
                _log4NetInstance.Debug(message);
            }
        }
    }
}
