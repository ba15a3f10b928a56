/*
 * Implements the logging contract with five empty methods, so every message or exception passed
 * in, including null, is discarded.
 */
using System;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.OutputWindowLogging {
    public class OutputWindowLogger : ILogger {
        public void Fatal(object message) {
        }

        public void Error(object message) {
        }

        public void Error(Exception exception) {
        }

        public void Info(object message) {
        }

        public void Debug(object message) {
        }
    }
}
