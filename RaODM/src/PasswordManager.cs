using System.Security;
using System.Windows;
using System.Windows.Threading;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.Views;
using System;
using System.Timers;

namespace DaldaLia.M5.ODM
{
    /// <summary>
    /// This type allows us to unlock our password store and then not ask again until the password is cleared.
    /// </summary>
    public class PasswordManager
    {
        private readonly IDialogService _dialogService;
        private readonly ViewNavigation _viewNavigation;
        private readonly PasswordView _passwordView;
        private readonly ILogger _logger;

        /// <summary>
        /// Static, so all instances share one lock.
        /// </summary>
        private static readonly object SyncRoot = new object();

        private SecureString _securePassword;             // The password in its secure form, we store the unsecure form only at a function scope to avoid GC swap file attacks

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so ClearPassword can run off the UI thread.
        /// </summary>
        private readonly Timer _clearPasswordTimer;       // This timer always gets restarted when a pw is given. If it ticks, the pw is deleted. This is only a fallback - the App MUST clean up by itself.

        public PasswordManager(IDialogService dialogService, ViewNavigation viewNavigation, PasswordView passwordView, ILanguageService languageService, ILogger logger)
        {
            LanguageService = languageService;
            _dialogService = dialogService;
            _viewNavigation = viewNavigation;
            _passwordView = passwordView;
            _logger = logger;

            // 5 * 60 * 1000 = 300,000 ms.
            _clearPasswordTimer = new Timer(5 * 60 * 1000); // 5 Minutes
            _clearPasswordTimer.Elapsed += (sender, e) => { ClearPassword(); };
        }

        public ILanguageService LanguageService { get; set; }

        public void ClearPassword()
        {
            // Stopping first prevents a repeated tick. Because AutoReset is left at its default,
            // the timer would otherwise fire every five minutes.
            _clearPasswordTimer.Stop();
            lock (SyncRoot)
            {
                _securePassword = null;
            }
            _viewNavigation.SetPasswordState(PasswordState.Missing);
        }

        public void ClearPasswordAndDomain()
        {
            ClearPassword();
        }

        public SecureString GetPassword()
        {
            var password = GetPassword(LanguageService.GetText(PasswordManagerTexts.UnlockFiles));
            // Cancelling this prompt ends the whole application with exit code 0.
            if (password == null) Environment.Exit(0);
            return password;
        }

        /// <summary>
        /// Gets the password from user, if needed.
        /// </summary>
        /// <returns>Running password in a SecureString, or 'null' if the password could not be got from the admin.</returns>
        public SecureString GetPassword(string dialogTitle)
        {
            // The timer is stopped while the user may be typing, so the password cannot be cleared
            // mid-prompt.
            _clearPasswordTimer.Stop();
            // The lock is held while the modal dialog is open. Other threads asking for the
            // password wait until the user answers, then receive the same instance. The UI thread,
            // which shows the dialog for a worker holding the lock, runs its queued work meanwhile.
            bool onUiThread = Application.Current.Dispatcher.CheckAccess();
            while (!System.Threading.Monitor.TryEnter(SyncRoot, 50))
            {
                if (onUiThread) Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
            }
            try
            {
                if (_securePassword == null)
                {
                    _securePassword = GetPasswordFromUser(dialogTitle);
                    if (_securePassword == null)
                    {
                        _logger.Debug("No password entered");
                        _viewNavigation.SetPasswordState(PasswordState.Missing);
                        return null;
                    }
                    // Every caller gets this same instance, so read-only keeps one caller from
                    // changing it for the others.
                    _securePassword.MakeReadOnly();
                    _viewNavigation.SetPasswordState(PasswordState.Present);
                }
                _logger.Debug("Returning password");
                // Each successful call restarts the full five minutes.
                _clearPasswordTimer.Start();
                return _securePassword;
            }
            finally
            {
                System.Threading.Monitor.Exit(SyncRoot);
            }
        }

        private SecureString GetPasswordFromUser(string dialogTitle)
        {
            // Dispatcher to switch from procedure call thread to UI thread
            var dispatcher = Application.Current.Dispatcher;
            // Invoke is synchronous, so the caller waits until the modal dialog has closed.
            if (!dispatcher.CheckAccess())
            {
                SecureString result = null;
                dispatcher.Invoke(new Action(() => { result = GetPasswordFromUser(dialogTitle); }));
                return result;
            }
            _logger.Debug("Asking user for password");
            var dialogRoot = ((MainWindow)Application.Current.MainWindow).DialogRoot;
            try
            {
                // Exceptions from the dialog are swallowed, and the view's current Password is
                // returned regardless.
                _dialogService.ShowModalPopup(dialogRoot, _passwordView, dialogTitle, PopupButton.OkCancel);
            }
            catch (Exception)
            {}
            return _passwordView.Password;
        }
    }
}
