/*
 * Starts the R-Control WPF application through Prism's Unity bootstrapper. ConfigureContainer
 * registers the shared services as singletons, and ConfigureModuleCatalog adds the logon, event
 * log and drawing modules. CreateShell then shows the logon dialog and checks two license flags.
 * It either returns the main view, or shuts the application down and returns null. InitializeShell
 * makes the returned view the main window and shows it. Unhandled exceptions from the UI
 * dispatcher and the AppDomain both go to one handler, which sets ExceptionOccured, logs the
 * error, closes the main window and exits with code -1000.
 */
using ApplicationConfiguration;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Proxy;
using System;
using System.Configuration;
using System.Windows;

namespace DaldaLia.M5.RControl {
  using System.Reflection;
  using LanguageServices;
  using Microsoft.Practices.Prism.Modularity;
  using Microsoft.Practices.Prism.UnityExtensions;
  using Unity;

  class Bootstrapper : UnityBootstrapper {
    /// <summary>
    /// Resolved at the start of CreateShell and null until then, which is why WriteExceptionToLog
    /// has fallbacks.
    /// </summary>
    private ILogger _logger;

    /// <summary>
    /// Reset to false when the shell is created and set to true by HandleUnhandledException; it is
    /// static so it can be read without a Bootstrapper instance.
    /// </summary>
    internal static bool ExceptionOccured;

    internal static string GetProgramName() {
      return "R-Control";
    }

    protected override DependencyObject CreateShell() {
      ExceptionOccured = false;

      _logger = Container.Resolve<ILogger>();
      _logger.Info("********** New Application instance started **********");

      // Subscribed right after the logger is resolved, so failures during logon and the license
      // checks are also logged.
      SubscribeToUnhandledExceptions();

      IApplicationConfiguration applicationConfiguration = Container.Resolve<IApplicationConfiguration>();
      applicationConfiguration.SetApplicationDetails("R-CARD M5", "R-Control", Assembly.GetExecutingAssembly().GetName().Version);

      // Without explicit shutdown, closing the logon dialog (the only window at that point) would
      // end the application before the main view opens. Every exit path below therefore calls
      // Shutdown itself.
      Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

      var logonView = Container.Resolve<LogonView>();
      logonView.Title += " / " + GetProgramName();
      logonView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      var logonViewOk = logonView.ShowDialog();
      // ShowDialog returns null or false when the dialog was closed without a successful logon.
      if (logonViewOk == null || !logonViewOk.Value) {
        Application.Current.Shutdown();
        return null;
      }

      var logonViewModel = (LogonViewModel)logonView.DataContext;

      // Each failed license check shows a localized warning, logs the user out through the view
      // model and shuts down before any main view is resolved.
      if (!ServerInfo.HasRcontrolLicense) {
        MessageBox.Show(logonViewModel.LanguageService.GetText(SystemTextId.NoValidLicensesRControl) + ".", logonViewModel.LanguageService.GetText(SystemTextId.RControl) + "!", MessageBoxButton.OK, MessageBoxImage.Warning);
        logonViewModel.ForceLogout();
        Application.Current.Shutdown();
        return null;
      }

      if (!ServerInfo.CanUseRControl) {
        MessageBox.Show(logonViewModel.LanguageService.GetText(SystemTextId.NoValidLicenseForTheSpecificCamera), logonViewModel.LanguageService.GetText(SystemTextId.RControl) + "!", MessageBoxButton.OK, MessageBoxImage.Warning);
        logonViewModel.ForceLogout();
        Application.Current.Shutdown();
        return null;
      }

      return Container.Resolve<RcontrolView>();
    }

    protected override void InitializeShell() {
      base.InitializeShell();

      Application.Current.MainWindow = (Window)Shell;
      Application.Current.MainWindow.Show();
    }

    protected override void ConfigureContainer() {
      base.ConfigureContainer();

      // The third argument registers each mapping as a singleton, so repeated resolves return the
      // same instance; mappings already registered are left as they are.
      RegisterTypeIfMissing(typeof(ILogger), typeof(Log4NetLogger), true);
      RegisterTypeIfMissing(typeof(IProxy), typeof(M5.RcardService.Proxy.Proxy), true);
      RegisterTypeIfMissing(typeof(IProvider), typeof(Provider), true);
      RegisterTypeIfMissing(typeof(IDrawingProvider), typeof(DrawingProvider), true);
      RegisterTypeIfMissing(typeof(ILanguageService), typeof(LanguageService), true);
      RegisterTypeIfMissing(typeof(IWaitCursor), typeof(WaitCursor), true);
      RegisterTypeIfMissing(typeof(IApplicationConfiguration), typeof(ApplicationConfiguration.ApplicationConfiguration), true);
      RegisterTypeIfMissing(typeof(IDialogService), typeof(DialogService), true);
    }

    protected override void ConfigureModuleCatalog() {
      base.ConfigureModuleCatalog();

      var moduleCatalog = (ModuleCatalog)ModuleCatalog;

      // load logon module
      moduleCatalog.AddModule(typeof(LogonModule));

      // load event module
      moduleCatalog.AddModule(typeof(EventLogModule));

      // load drawing module
      moduleCatalog.AddModule(typeof(DrawingModule));
    }

    private void SubscribeToUnhandledExceptions() {
      Application.Current.DispatcherUnhandledException += ApplicationDispatcherUnhandledException;
      AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
    }

    private void ApplicationDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
      HandleUnhandledException(e.Exception);

      // Marking it handled stops WPF's default crash behaviour; the handler above has already
      // requested shutdown.
      e.Handled = true;
    }

    private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e) {
      // AppDomain exceptions cannot be marked handled, so this only logs and requests shutdown.
      HandleUnhandledException((Exception)e.ExceptionObject);
    }

    private void HandleUnhandledException(Exception ex) {
      ExceptionOccured = true;

      WriteExceptionToLog(ex);

      if (Application.Current.MainWindow != null)
        Application.Current.MainWindow.Close();

      // -1000 becomes the process exit code.
      Application.Current.Shutdown(-1000);
    }

    private void WriteExceptionToLog(Exception ex) {
      string exText = "An unhandled exception was caught in the central exception handler. Application shutting down.\n" + ex.StackTrace;
      try {
        // Falls back to the container and then to a new Log4NetLogger, so exceptions raised before
        // CreateShell resolved _logger are still logged. If logging itself throws, the stack trace
        // text is shown in a message box instead.
        var log = _logger ?? Container.TryResolve<ILogger>() ?? new Log4NetLogger();
        log.Fatal(exText);
        log.Error(ex);
      } catch (Exception) {
        MessageBox.Show(exText, "Error!", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }
  }
}
