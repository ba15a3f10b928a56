/*
 * Starts the desktop application. It reads the command line to choose between two device test
 * windows and the main window, registers services, views and view models with the Unity container,
 * and builds the shell. Prism's UnityBootstrapper runs ConfigureContainer before CreateShell and
 * InitializeShell, so every type the shell resolves is registered by then. Logging is set up at
 * the start of CreateShell. After that, unhandled exceptions from the UI dispatcher, from the app
 * domain and from CreateShell itself all go to HandleUnhandledException, which logs them and shuts
 * down with exit code -1000.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using ApplicationConfiguration;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.ODM.InternalDeviceTest;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.ODM.USB;
using DaldaLia.M5.ODM.USB.USBController;
using DaldaLia.M5.ODM.ViewModels;
using DaldaLia.M5.ODM.Views;
using DaldaLia.HelpServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.ODM
{
    class Bootstrapper : UnityBootstrapper
    {
        private readonly bool _startInTestMode;
        private ILogger _logger;
        private readonly bool _startInRtcTestMode;

        public Bootstrapper(IEnumerable<string> commandLineArguments)
        {
            // The loop stops at the first argument that contains "test" in any form, matched
            // case-sensitively. "rtctest" is checked first because it also contains "test", so the
            // argument "rtctest" sets only _startInRtcTestMode and "selftest" sets only
            // _startInTestMode. With no such argument, both flags stay false and the main window
            // starts.
            foreach (var commandLineArgument in commandLineArguments)
            {
                _startInRtcTestMode = commandLineArgument.Contains("rtctest");
                if (_startInRtcTestMode) break;
                _startInTestMode = commandLineArgument.Contains("test");
                if(_startInTestMode) break;
            }
        }


        /// <summary>
        /// Every registration is a singleton and is added only if the type has no registration yet,
        /// so the first line for a type wins and a repeat changes nothing.
        /// </summary>
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            RegisterTypeIfMissing(typeof(ILogger), typeof(Log4NetLogger), true);
            RegisterTypeIfMissing(typeof(ILanguageService), typeof(LanguageService), true);
            RegisterTypeIfMissing(typeof(IHelpService), typeof(CompiledHtmlHelpService), true);
            RegisterTypeIfMissing(typeof(IApplicationConfiguration), typeof(ApplicationConfiguration.ApplicationConfiguration), true);
            RegisterTypeIfMissing(typeof(ICommonDialogService), typeof(CommonDialogService), true);
            RegisterTypeIfMissing(typeof(IDialogService), typeof(DialogService), true);
            RegisterTypeIfMissing(typeof(IProvider), typeof(Provider), true);
            RegisterTypeIfMissing(typeof(IProxy), typeof(Proxy), true);
            RegisterTypeIfMissing(typeof(IWaitCursor), typeof(WaitCursor), true);

            RegisterTypeIfMissing(typeof(ViewNavigation), typeof(ViewNavigation), true);
            RegisterTypeIfMissing(typeof(StartScreenView), typeof(StartScreenView), true);
            RegisterTypeIfMissing(typeof(StartScreenViewModel), typeof(StartScreenViewModel), true);

            RegisterTypeIfMissing(typeof(DownloadDataFromM5View), typeof(DownloadDataFromM5View), true);
            RegisterTypeIfMissing(typeof(UploadDataToM5View), typeof(UploadDataToM5View), true);
            RegisterTypeIfMissing(typeof(UploadDataToM5ViewModel), typeof(UploadDataToM5ViewModel), true);

            RegisterTypeIfMissing(typeof(UsbHidDeviceController), typeof(UsbHidDeviceController), true);
            RegisterTypeIfMissing(typeof(SecureDataStorage), typeof(SecureDataStorage), true);
            RegisterTypeIfMissing(typeof(NoKeyUnitDriver), typeof(NoKeyUnitDriver), true);

            RegisterTypeIfMissing(typeof(StartScreenViewModel), typeof(StartScreenViewModel), true);
            RegisterTypeIfMissing(typeof(DeviceViewModel), typeof(DeviceViewModel), true);
            RegisterTypeIfMissing(typeof(DownloadDataFromM5ViewModel), typeof(DownloadDataFromM5ViewModel), true);

            RegisterTypeIfMissing(typeof(PasswordManager), typeof(PasswordManager), true);
            RegisterTypeIfMissing(typeof(FenvatiaAesEncryption), typeof(FenvatiaAesEncryption), true);

            RegisterTypeIfMissing(typeof(Md5Utils), typeof(Md5Utils), true);
            RegisterTypeIfMissing(typeof(DataStorageFactory), typeof(DataStorageFactory), true);
            RegisterTypeIfMissing(typeof(XmlUtil), typeof(XmlUtil), true);
            RegisterTypeIfMissing(typeof(CoreUsbManager), typeof(CoreUsbManager), true);
        }

        protected override DependencyObject CreateShell()
        {
            try
            {
                // log4net is configured from log4net.config in the application folder before the
                // logger is resolved, so the first message already uses that setup.
                log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
                _logger = Container.Resolve<ILogger>();
                _logger.Info("********** New Application instance started **********");
                // The handlers are attached only after _logger is set, so WriteExceptionToLog can
                // use it; an exception earlier in this block is still caught below.
                SubscribeToUnhandledExceptions();
                _logger.Debug("Application bootstrapper completed. Creating the shell");
                _logger.Debug("CurrentThread.CurrentCulture: " + Thread.CurrentThread.CurrentCulture);
                _logger.Debug("CurrentThread.CurrentUICulture: " + Thread.CurrentThread.CurrentUICulture);
                var configuration = Container.Resolve<ApplicationConfiguration.ApplicationConfiguration>();
                var oDMVersion = Assembly.GetExecutingAssembly().GetName();
                configuration.SetOdmApplicationDetails("R-CARD M5", oDMVersion.Name, oDMVersion.Version);
                var languageService = Container.Resolve<ILanguageService>();
                // Restores the language that MainWindow.SelectedLanguage saves under the same
                // "Language" key.
                var language = configuration.GetValue("Language", "");
                languageService.SetCurrentLanguage(language.ToEnum(languageService.CurrentLanguage.Language));
                // The constructor sets at most one test flag, so the order of these checks does
                // not matter; either test window replaces the main window as the shell.
                if (_startInTestMode)
                {
                    return Container.Resolve<DeviceTestWindow>();
                }
                if (_startInRtcTestMode)
                {
                    return Container.Resolve<RtcTestWindow>();
                }
                // The device view model is the one listener for readers plugged in or out, so it is made
                // before any device view needs it.
                Container.Resolve<DeviceViewModel>();
                return Container.Resolve<MainWindow>();
            }
            catch (Exception ex)
            {
                // Startup failures take the same path as later unhandled exceptions: they are
                // logged and the application shuts down with -1000.
                HandleUnhandledException(ex);
                return null;
            }
        }

        protected override void InitializeShell()
        {
            base.InitializeShell();
            // Shell is whichever window CreateShell returned, so in test modes a test window
            // becomes the main window.
            Application.Current.MainWindow = (Window) Shell;
            Application.Current.MainWindow.Show();
        }
        private void SubscribeToUnhandledExceptions()
        {
            Application.Current.DispatcherUnhandledException += ApplicationDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
        }

        private void ApplicationDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking the exception handled stops WPF's default crash handling; the shutdown
            // requested above ends the application instead.
            e.Handled = true;
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // App-domain exceptions can't be marked handled, so this only logs and requests
            // shutdown.
            HandleUnhandledException((Exception)e.ExceptionObject);
        }

        private void HandleUnhandledException(Exception ex)
        {
            WriteExceptionToLog(ex);
            // -1000 separates this exit from the exit code 0 that MainWindow uses on a normal
            // close.
            Application.Current.Shutdown(-1000);
        }

        private void WriteExceptionToLog(Exception ex)
        {
            var fatalMessage = "An unhandled exception was caught in the central exception handler. Application shutting down.\n" + ex;
            try
            {
                // Falls back in order: the logger set in CreateShell, then one from the container,
                // then a new Log4NetLogger, so exceptions raised before CreateShell set _logger
                // can still be logged.
                ILogger logger = null;
                if(_logger != null)
                    logger = _logger;
                logger = logger ?? Container.TryResolve<ILogger>();
                logger = logger ?? new Log4NetLogger();

                logger.Fatal(fatalMessage);
                logger.Error(ex);
            }
            catch (Exception)
            {
              // If no logger works, the message and exception text are shown to the user instead.
              MessageBox.Show("An unhandled exception have occured and we failed to write the error to the log file. \n\n" + fatalMessage);
            }
        }
    }
}
