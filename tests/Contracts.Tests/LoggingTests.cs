/*
 * Checks two ILogger implementations. The log4net-backed logger is checked by pointing a file
 * appender at a fresh temp file, logging a debug line and an exception, and shutting the
 * repository down. The file's text is then read back. The output-window logger is checked by
 * calling each level with null and plain values, and it passes as long as no call throws.
 */
using System;
using System.IO;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.OutputWindowLogging;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using Xunit;

namespace Contracts.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void Log4NetLoggerWritesToTheConfiguredFile()
        {
            var file = Path.Combine(Path.GetTempPath(), "m5-log-" + Guid.NewGuid().ToString("N") + ".log");
            var appender = new FileAppender { File = file, Layout = new PatternLayout("%level %logger %message%newline%exception") };
            appender.ActivateOptions();
            var repository = LogManager.GetRepository(typeof(Log4NetLogger).Assembly);
            BasicConfigurator.Configure(repository, appender);

            ILogger logger = new Log4NetLogger();
            logger.Debug("started");
            logger.Error(new InvalidOperationException("boom"));
            // Shutdown closes the appender, so the file is complete and no longer held open before
            // ReadAllText and Delete.
            repository.Shutdown();

            var text = File.ReadAllText(file);
            Assert.Contains("DEBUG DaldaLia.M5.Log4NetLogging.Log4NetLogger started", text);
            Assert.Contains("ERROR DaldaLia.M5.Log4NetLogging.Log4NetLogger boom", text);
            Assert.Contains("System.InvalidOperationException: boom", text);
            File.Delete(file);
        }

        [Fact]
        public void OutputWindowLoggerDiscardsEveryLine()
        {
            ILogger logger = new OutputWindowLogger();
            logger.Fatal(null);
            logger.Error((object)null);
            logger.Error((Exception)null);
            logger.Info("x");
            logger.Debug("x");
        }
    }
}
