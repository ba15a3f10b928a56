/*
 * Backs the interactive and silent logon windows: it lists the remembered systems from
 * UserSecuritySettings, connects and logs on through IProvider, and reports the outcome by setting
 * DialogResult. The constructor loads the saved systems and preselects the last-used one, and
 * LogonCommand stays disabled until a system is selected. Logon connects, logs on and initialises
 * server info in that order, then records the service version and the last-used server and system
 * in the settings file. A logon rejected with one particular trailing error code leads to
 * DoubleLoginDialog, which asks for a second user's credentials. LogonSilently performs the same
 * steps from a stored guid and reports each stage through SilentLogonStatus.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.Desktop
{
    public class LogonViewModel : NotificationObject
    {
        private readonly IProvider _provider;

        private readonly ILanguageService _languageService;
        private readonly IWaitCursor _waitCursor;
        private readonly ILogger _log;
        /// <summary>
        /// Read once per instance; Version and BuildNumber split it for display.
        /// </summary>
        private readonly Version _version = SystemResources.ApplicationVersion.GetAssemblyVersion();
        private bool _selectedSystemVerified;
        private string _silentLogonStatus;
        private string _verificationMessage;

        #region Commands
        private DelegateCommand<PasswordBox> _logonCommand;
        #endregion Commands

        private RcardSystemInfo _selectedRcardSystem;
        private string _userName;
        private bool? _dialogResult;
        private ObservableCollection<RcardSystemInfo> _rcardSystems;

        public UserSecuritySettings UserSecuritySettings { get; set; }

        public LogonViewModel(ILogger log,
                              IProvider provider,
                              ILanguageService languageService,
                              IWaitCursor waitCursor,
                              UserSecuritySettings userSecuritySettings)
        {
            UserSecuritySettings = userSecuritySettings;
            _log = log;
            _provider = provider;
            _languageService = languageService;
            _waitCursor = waitCursor;
            Languages = languageService.SupportedLanguages;

            // Set initial message
            SilentLogonStatus = languageService.GetText(LanguageConstants.SilentLogonInitialize);

            // SelectedLanguage has no backing field, and this value equals the current one, so the
            // setter returns without raising a change.
            SelectedLanguage = languageService.CurrentLanguage;

            // A fixed user name is prefilled only while a debugger is attached.
            if (Debugger.IsAttached)
            {
                _log.Debug("Inserting default user name");
                UserName = "RCARD";
            }

            // If LoadSelectedSystems throws, for example on a malformed settings file, the
            // exception is discarded: RcardSystems then stays null, nothing is selected and
            // LogonCommand cannot execute.
            try
            {
                userSecuritySettings.LoadSelectedSystems();
                RefreshRcardSystems();
            }
            catch (Exception)
            {
            }

            _log.Debug("LogonViewModel created");
        }

        #region Public Properties

        /// <summary>
        /// Logs off only when a provider exists and reports an active session, so a call when
        /// nobody is logged on does nothing.
        /// </summary>
        public void ForceLogout()
        {
            if (_provider != null && _provider.IsLoggedOn)
                _provider.Logoff();
        }

        /// <summary>
        /// Created on first access and then reused. It can execute only while SelectedRcardSystem
        /// is non-null, and the SelectedRcardSystem setter raises CanExecuteChanged so bound
        /// controls re-check. The PasswordBox itself is the parameter, so the password is read only
        /// when the command runs.
        /// </summary>
        public DelegateCommand<PasswordBox> LogonCommand
        {
            get
            {
                return _logonCommand
                    ?? (_logonCommand = new DelegateCommand<PasswordBox>(
                        Logon,
                        (passwordBox) =>
                        {
                            return SelectedRcardSystem != null;
                        }));
            }
        }

        /// <summary>
        /// Expects a selected system and a non-null UserName and PasswordBox; a null in any of them
        /// lands in the general catch and shows the retry message.
        /// </summary>
        private void Logon(PasswordBox passwordBox)
        {
            try
            {
                _waitCursor.Show();
                _log.Info(SelectedRcardSystem.ServiceAddress);
                // Connect must come before Logon and InitServerInfo. The user name and password
                // are trimmed of surrounding whitespace for both later calls.
                _provider.Connect(SelectedRcardSystem.ServiceAddress, SelectedRcardSystem.Identity);

                _provider.Logon(SelectedRcardSystem.RcardSystem, (int)_languageService.CurrentLanguage.Language, UserName.Trim(), passwordBox.Password.Trim());

                _provider.InitServerInfo(UserName.Trim(), passwordBox.Password.Trim());

                // DialogResult is set as soon as logon and server-info initialisation succeed. The
                // service version and the last-used server and system are recorded afterwards and
                // saved together with the whole system list.
                DialogResult = true;

                Version serviceVersion = _provider.GetServiceVersion();
                SelectedRcardSystem.ServiceVersion = serviceVersion.ToString();
                UserSecuritySettings.LastServerName = SelectedRcardSystem.ServerName;
                UserSecuritySettings.LastSystemName = SelectedRcardSystem.RcardSystem.SystemName;
                UserSecuritySettings.SaveSelectedSystem();
            }
            catch (ApplicationException ex)
            {
                var msg = ex.Message;
                _log.Info(msg);
                // A version mismatch is recognised only when all three Data keys are present. The
                // generic message is then replaced by a localized one, chosen by clientIsNewer,
                // which receives the service version first and the client version second.
                if (ex.Data.Contains("clientIsNewer") && ex.Data.Contains("clientVersion") && ex.Data.Contains("serviceVersion"))
                {
                    var clientVersion = (System.Version)ex.Data["clientVersion"];
                    var serviceVersion = (System.Version)ex.Data["serviceVersion"];

                    if ((bool)ex.Data["clientIsNewer"] == true)
                        msg = _languageService.GetText(ErrorMessages.ServiceVersionNotMatch, serviceVersion, clientVersion);
                    else
                        msg = _languageService.GetText(ErrorMessages.ServiceVersionNotMatchClientIsOlder, serviceVersion, clientVersion);
                }

                // Takes the text after the last space and compares it ordinally with a fixed error
                // code. A message ending in a space followed by exactly that code opens the
                // double-login dialog instead of a warning. With no space, LastIndexOf gives -1,
                // the offset becomes 0 and the whole message is compared.
                if (msg.Substring(msg.LastIndexOf(" ", StringComparison.Ordinal) + 1).Equals("0xA0041046"))
                {
                    DoubleLoginDialog(UserName.Trim(), passwordBox.Password.Trim());
                }
                else
                {
                    MessageBox.Show(Application.Current.MainWindow, msg, _languageService.GetText(LanguageConstants.LogonFailureTitle), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including a null reference or an error while saving settings,
                // shows only the localized retry text; the exception message is only logged.
                _log.Info("exception: " + ex.Message);
                MessageBox.Show(Application.Current.MainWindow, _languageService.GetText(LanguageConstants.TryAgain), _languageService.GetText(LanguageConstants.LogonFailureTitle), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Receives the first user's trimmed credentials, which are passed to InitServerInfo only
        /// after the second user's DoubleLogon succeeds.
        /// </summary>
        private void DoubleLoginDialog(string firstUserName, string firstPassword)
        {
            // Uses the open LogonView whose DataContext is this instance as the owner and as the
            // window to close on success, and otherwise the main window.
            var parentWindow = Application.Current.Windows.OfType<LogonView>().FirstOrDefault(lw => lw.DataContext != null && lw.DataContext == this) ?? Application.Current.MainWindow;

            try
            {
                MessageBox.Show(parentWindow, _languageService.GetText(221), _languageService.GetText(220), MessageBoxButton.OK, MessageBoxImage.Information);

                var doubleLoginWindow = new DoubleLoginWindow(_languageService) { Owner = parentWindow };
                doubleLoginWindow.ShowDialog();
                // If the window is closed without OK, nothing further happens and the logon window
                // stays open for another attempt.
                if (doubleLoginWindow.UserPressedOk)
                {
                    _provider.DoubleLogon(doubleLoginWindow.UserName, doubleLoginWindow.Password);

                    // Unlike Logon, this path does not query the service version, so the saved
                    // ServiceVersion stays as it was loaded.
                    UserSecuritySettings.LastServerName = SelectedRcardSystem.ServerName;
                    UserSecuritySettings.LastSystemName = SelectedRcardSystem.RcardSystem.SystemName;
                    UserSecuritySettings.SaveSelectedSystem();
                    _provider.InitServerInfo(firstUserName, firstPassword);
                    DialogResult = true;
                    parentWindow.Close();
                }
            }
            catch (Exception)
            {
                // A failure in DoubleLogon or in saving ends here with the retry message, and
                // DialogResult keeps its previous value.
                MessageBox.Show(parentWindow, _languageService.GetText(LanguageConstants.TryAgain), _languageService.GetText(LanguageConstants.LogonFailureTitle), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Combines the given address with the port from ProxyFactory into an endpoint. Each stage
        /// updates SilentLogonStatus, and both success and failure set DialogResult, which
        /// SilentLogonView forwards to close itself.
        /// </summary>
        internal void LogonSilently(string ipAddress, string guid, Language language, string identity)
        {
            try
            {
                SilentLogonStatus = _languageService.GetText(LanguageConstants.SilentLogonConnecting);
                var port = ProxyFactory.GetPortNumber();
                var endpoint = ProxyFactory.CreateEndPointAddress(ipAddress, port);
                _provider.Connect(endpoint, identity);
                SilentLogonStatus = _languageService.GetText(LanguageConstants.SilentLogon);
                _provider.LogonSilently(guid, (int)language);
                SilentLogonStatus = _languageService.GetText(LanguageConstants.SilentLogonSuccess);
                // The user name comes from the provider's connection details after LogonSilently,
                // and the guid takes the place of the password.
                _provider.InitServerInfo(_provider.ConnectionDetails.UserName, guid);
                DialogResult = true;
            }
            catch (ApplicationException aex)
            {
                var msg = aex.Message;
                // Rewrites a version mismatch the same way as Logon; this path has no double-login
                // handling.
                if (aex.Data.Contains("clientIsNewer") && aex.Data.Contains("clientVersion") && aex.Data.Contains("serviceVersion"))
                {
                    var clientVersion = (System.Version)aex.Data["clientVersion"];
                    var serviceVersion = (System.Version)aex.Data["serviceVersion"];

                    if ((bool)aex.Data["clientIsNewer"] == true)
                        msg = _languageService.GetText(ErrorMessages.ServiceVersionNotMatch, serviceVersion, clientVersion);
                    else
                        msg = _languageService.GetText(ErrorMessages.ServiceVersionNotMatchClientIsOlder, serviceVersion, clientVersion);
                }

                _log.Info("Failed to perform silent logon");
                _log.Error(msg);
                SilentLogonStatus = _languageService.GetText(LanguageConstants.SilentLogonFailure);
                // Unlike the interactive path, no owner window is passed.
                MessageBox.Show(msg, _languageService.GetText(LanguageConstants.LogonFailureTitle), MessageBoxButton.OK, MessageBoxImage.Warning);

                DialogResult = false;
            }
            catch (Exception ex)
            {
                // Failures that are not ApplicationException show the raw exception message rather
                // than the localized retry text.
                _log.Info("Failed to perform silent logon");
                _log.Error(ex);
                SilentLogonStatus = _languageService.GetText(LanguageConstants.SilentLogonFailure);
                MessageBox.Show(ex.Message, _languageService.GetText(LanguageConstants.LogonFailureTitle), MessageBoxButton.OK, MessageBoxImage.Warning);

                DialogResult = false;
            }
        }

        #endregion Public Properties

        public ILanguageService LanguageService
        {
            get { return _languageService; }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                // As in the other setters except DialogResult, an unchanged value raises no
                // notification.
                if (_userName == value)
                    return;
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public ObservableCollection<RcardSystemInfo> RcardSystems
        {
            get
            {
                return _rcardSystems;
            }
            private set
            {
                // ObservableCollection uses reference equality, so each newly built collection
                // replaces the old one and notifies bindings.
                if (Equals(value, _rcardSystems)) return;
                _rcardSystems = value;
                RaisePropertyChanged(() => RcardSystems);
            }
        }

        /// <summary>
        /// Has no equality check: every assignment raises PropertyChanged, even when the value
        /// repeats.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                RaisePropertyChanged(() => DialogResult);
            }
        }

        public string SilentLogonStatus
        {
            get { return _silentLogonStatus; }
            set
            {
                if (_silentLogonStatus == value)
                    return;
                _silentLogonStatus = value;
                RaisePropertyChanged(() => SilentLogonStatus);
            }
        }

        public RcardSystemInfo SelectedRcardSystem
        {
            get { return _selectedRcardSystem; }
            set
            {
                if (_selectedRcardSystem == value) return;
                _selectedRcardSystem = value;
                RaisePropertyChanged(() => SelectedRcardSystem);
                // Reading LogonCommand here also creates the command if it does not exist yet.
                LogonCommand.RaiseCanExecuteChanged();
            }
        }

        public string VerificationMessage
        {
            get { return _verificationMessage; }
            set
            {
                if (_verificationMessage == value)
                    return;
                _verificationMessage = value;
                RaisePropertyChanged(() => VerificationMessage);
            }
        }

        public ReadOnlyCollection<LanguageInfo> Languages { get; private set; }

        /// <summary>
        /// Reads and writes the language service instead of a field, so this property and the
        /// service report the same language; a value equal to the current one is ignored.
        /// </summary>
        public LanguageInfo SelectedLanguage
        {
            get { return _languageService.CurrentLanguage; }
            set
            {
                if (value == _languageService.CurrentLanguage)
                    return;
                _languageService.CurrentLanguage = value;
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        public bool SelectedSystemVerified
        {
            get { return _selectedSystemVerified; }
            set
            {
                if (_selectedSystemVerified == value)
                    return;
                _selectedSystemVerified = value;
                RaisePropertyChanged(() => SelectedSystemVerified);
            }
        }

        public string Version
        {
            get { return _version.Major + "." + _version.Minor + "." + _version.Build; }
        }

        public string BuildNumber
        {
            get { return _version.Revision.ToString(CultureInfo.InvariantCulture); }
        }

        #region Public Methods

        /// <summary>
        /// Copies UserSecuritySettings.SelectedRcardSystems, so LoadSelectedSystems must have run
        /// first; a null list makes the ObservableCollection constructor throw. The empty
        /// collection assigned first clears the bound list before the copy.
        /// </summary>
        public void RefreshRcardSystems()
        {
            RcardSystems = new ObservableCollection<RcardSystemInfo>();

            _waitCursor.Show();
            RcardSystems = new ObservableCollection<RcardSystemInfo>(this.UserSecuritySettings.SelectedRcardSystems);

            // With no saved systems, the current selection is left untouched.
            if (RcardSystems.Count <= 0)
                return;

            // With LastServerName srv1 and LastSystemName A, only an entry on host srv1 whose
            // system is named A matches; without a match the first entry is selected.
            var selected = RcardSystems.FirstOrDefault(x => x.ServerName == this.UserSecuritySettings.LastServerName && x.SystemName == this.UserSecuritySettings.LastSystemName);

            SelectedRcardSystem = selected ?? RcardSystems[0];
        }

        #endregion Public Methods
    }
}
