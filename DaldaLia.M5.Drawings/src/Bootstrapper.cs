namespace DaldaLia.M5.Drawings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    using ApplicationConfiguration;

    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.UnityExtensions;
    using Unity;

    using DaldaLia.HelpServices;
    using DaldaLia.M5.Desktop;
    using DaldaLia.M5.LanguageServices;
    using DaldaLia.M5.Log4NetLogging;
    using DaldaLia.M5.LoggingContract;
    using DaldaLia.M5.RcardService.Proxy;

    using Language = DaldaLia.M5.LanguageServices.Language;

    /// <remarks>
    /// We cannot inherit from BootstrapperBase as that will cause a very long timeout
    /// when the application starts without a connection to a R-CARD 5 service.
    /// </remarks>
    internal class Bootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// Stays null until CreateShell resolves it, which is why WriteExceptionToLog has
        /// fallbacks.
        /// </summary>
        private ILogger _logger;

        private ILanguageService _language;

        /// <summary>
        /// Keep track of whether an exception have occured or not.
        /// </summary>
        internal static bool ExceptionOccured = false;

        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();
            // The default Prism catalog for UnityBootstrapper is a ModuleCatalog, so this cast
            // holds unless the catalog creation is overridden.
            var moduleCatalog = (ModuleCatalog)base.ModuleCatalog;

            moduleCatalog.AddModule(typeof(DialogServiceModule));
            moduleCatalog.AddModule(typeof(SystemTreeModule));
            moduleCatalog.AddModule(typeof(LogonModule));
            moduleCatalog.AddModule(typeof(DrawingModule));
            moduleCatalog.AddModule(typeof(EventLogModule));
            moduleCatalog.AddModule(typeof(CamerasModule));
            moduleCatalog.AddModule(typeof(AttendanceAreaModule));
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // Each service is a single shared instance. A registration made earlier for the same
            // interface is kept.
            RegisterTypeIfMissing(typeof(ILogger), typeof(Log4NetLogger), true);
            RegisterTypeIfMissing(typeof(ILanguageService), typeof(LanguageService), true);
            RegisterTypeIfMissing(typeof(IHelpService), typeof(CompiledHtmlHelpService), true);
            RegisterTypeIfMissing(typeof(IDialogService), typeof(DialogService), true);
            RegisterTypeIfMissing(typeof(ICommonDialogService), typeof(CommonDialogService), true);
            RegisterTypeIfMissing(typeof(IWaitCursor), typeof(WaitCursor), true);
            RegisterTypeIfMissing(typeof(IProvider), typeof(Provider), true);
            RegisterTypeIfMissing(typeof(IProxy), typeof(Proxy), true);
            RegisterTypeIfMissing(typeof(IDrawingProvider), typeof(DrawingProvider), true);
            RegisterTypeIfMissing(typeof(IApplicationConfiguration), typeof(ApplicationConfiguration), true);
        }

        protected override DependencyObject CreateShell()
        {
            try
            {
                // The two most important services, always loaded first.
                _logger = this.Container.Resolve<ILogger>();
                _logger.Info("********** New Application instance started **********");

                _language = this.Container.Resolve<ILanguageService>();

                // We cannot subscribe to errors until we have loaded the logger and language services.
                SubscribeToUnhandledExceptions();

                // We need the configuration before we continue.
                var configuration = this.Container.Resolve<IApplicationConfiguration>();

                // The name and version come from the executing assembly, so they follow whichever
                // assembly holds this bootstrapper.
                configuration.SetApplicationDetails("R-CARD M5", Assembly.GetExecutingAssembly().GetName().Name, Assembly.GetExecutingAssembly().GetName().Version);

                // Parsing is done after the assembly has been read.
                if (!ParseCommandLineArguments(Environment.GetCommandLineArgs(), Application.Current.Properties))
                {
                    // Parsing does not stop at an unknown argument. Recognised arguments before
                    // and after it have already taken effect.
                    _logger.Error("Errors in command line arguments. Continuing without command line parameters");
                }

                // Prevent the application from shutting down unintended because of window closings.
                Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                // Must run after ParseCommandLineArguments, because the auto-logon properties it
                // stores decide which logon view is used.
                if (!Logon())
                {
                    _logger.Debug("User failed to logon. Application shutting down");
                    // Only this path restores OnMainWindowClose. After a successful logon the mode
                    // stays explicit, so the application ends only when Shutdown is called.
                    Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                    Application.Current.Shutdown();
                    // Prism only calls InitializeShell when the shell is not null, so no window is
                    // shown.
                    return null;
                }

                _logger.Debug("Application bootstrapper completed. Creating the shell");
                _logger.Debug("CurrentThread.CurrentCulture: " + Thread.CurrentThread.CurrentCulture);
                _logger.Debug("CurrentThread.CurrentUICulture: " + Thread.CurrentThread.CurrentUICulture);

                // Finally create the shell - always last.
                return this.Container.Resolve<MainWindow>();
            }
            catch (Exception exception)
            {
                // This catches failures that happen before the handlers are subscribed. _logger
                // may still be null here.
                HandleUnhandledException(exception);
                return null;
            }

        }

        protected override void InitializeShell()
        {
            base.InitializeShell();
            // Setting MainWindow lets HandleUnhandledException use it as the owner of the error
            // dialog.
            Application.Current.MainWindow = (Window)this.Shell;
            Application.Current.MainWindow.Show();
        }

        private bool Logon()
        {
            if (SilentLogonView.AreAutoLogonPropertiesDefined())
            {
                _logger.Debug("Initializing silent logon");
                var window = (Window)this.Container.Resolve<SilentLogonView>();
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // ShowDialog returns a bool?, and null counts as a failed logon.
                return window.ShowDialog() == true;
            }

            _logger.Debug("Initializing normal logon");
            var logonWindow = (Window)Container.Resolve<LogonView>();
            // Text id 10115 is appended to the existing view title after " / ".
            logonWindow.Title += " / " + _language.GetText(10115);
            logonWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return logonWindow.ShowDialog() == true;
        }

        /// <summary>
        /// Each argument is a prefix followed directly by its value, for example "-lhost;id".
        /// Prefixes match without regard to case. A repeated argument overwrites the earlier value.
        /// Returns false if any argument has an unknown prefix. The -l and -n values go into the
        /// properties (the application's), where the silent logon reads them.
        /// </summary>
        private bool ParseCommandLineArguments(IList<string> arguments, IDictionary properties)
        {
            var allArgumentsValid = true;

            _logger.Debug(string.Format("The command line contains '{0}' arguments", arguments.Count));

            // The first argument is the path and name of the application itself.
            for (var index = 1; index < arguments.Count; index++)
            {
                // The -n value is trimmed again after its prefix is removed, so "-n  name" gives
                // "name". The -l and -s values keep any spaces that follow the prefix.
                var argument = arguments[index].Trim();

                if (argument.StartsWith("-l", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Remove the starting '-l' then split the rest using ';'
                    var splittedText = argument.Substring("-l".Length).Split(';');
                    if (splittedText.Length < 2)
                    {
                        allArgumentsValid = false;
                        continue;
                    }
                    // The text contains the service address and the logon guid.
                    var serviceAddress = splittedText[0];
                    // Parts after the second ';' are ignored.
                    var guid = splittedText[1];

                    properties[SilentLogonView.PropertyAutoLogonGuid] = guid;
                    properties[SilentLogonView.PropertyAutoLogonServiceAddress] = serviceAddress;
                }
                else if (argument.StartsWith("-s", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The application should start with set language specified on the
                    // command line. 

                    var language = Language.English;

                    var languageName = argument.Substring("-s".Length);
                    if (!_language.SupportedLanguages.Any(language1 => language1.Name.Equals(languageName, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        allArgumentsValid = false;
                        continue;
                    }
                    // Matched against the Name of each supported language, without regard to case.
                    language = _language.SupportedLanguages.First(language1 => language1.Name.Equals(languageName, StringComparison.CurrentCultureIgnoreCase)).Language;
                    _language.SetCurrentLanguage(language);
                }
                else if (argument.StartsWith("-n", StringComparison.CurrentCultureIgnoreCase))
                {
                    var identity = argument.Substring("-n".Length).Trim();
                    properties[SilentLogonView.PropertyAutoLogonIdentity] = identity;
                }
                else
                {
                    allArgumentsValid = false;
                }
            }

            return allArgumentsValid;
        }

        private void SubscribeToUnhandledExceptions()
        {
            // The dispatcher hook only sees exceptions on the UI thread. The AppDomain hook sees
            // exceptions on other threads, where the process still terminates after the handler
            // runs.
            Application.Current.DispatcherUnhandledException += ApplicationDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
        }

        private void ApplicationDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);

            // Prevent the default exception dialog from being shown.
            e.Handled = true;
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => HandleUnhandledException((Exception)e.ExceptionObject)));
        }

        /// <summary>
        /// The exception is logged after the dialog closes, so the dialog appears even if logging
        /// then fails.
        /// </summary>
        private void HandleUnhandledException(Exception ex)
        {
            // Indicate that an exception have occured. Can be used to not ask the user a silly question.
            ExceptionOccured = true;
            // MainWindow is null before the shell is shown, in which case the dialog has no owner.
            UnhandledExceptionDialog.ShowDialog(Application.Current.MainWindow, ex);
            WriteExceptionToLog(ex);

            // This must be after the dialog has shown, because after this, we cannot use UI at all.
            Application.Current.Shutdown((int)ExitCode.UnhandledException);
        }

        private void WriteExceptionToLog(Exception ex)
        {
            var sb = new StringBuilder();
            sb.Append("An unhandled exception was caught in the central exception handler. Application shutting down.\n");
            sb.Append(ex);

            try
            {
                // This works even when the failure happened before CreateShell resolved the
                // logger. TryResolve yields null instead of throwing.
                var logger = _logger ?? this.Container.TryResolve<ILogger>() ?? new Log4NetLogger();

                // Fatal gets the combined text. Error gets the exception object itself.
                logger.Fatal(sb.ToString());
                logger.Error(ex);
            }
            catch (Exception)
            {
                // We failed as well, well show a message box.
                MessageBox.Show("An unhandled exception have occured and we failed to write the error to the log file. \n\n" + sb);
            }
        }
    }
}
