/*
 * Code-behind for the logon window. The LogonViewModel is the data context, and the window closes
 * itself when the view model sets DialogResult. A button opens the configure-systems dialog
 * modally with a new view model that shares the logon view model's settings object, then asks the
 * logon view model to refresh its systems. A language change refreshes bindings and stores the new
 * language in the application configuration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for LogonView.xaml
    /// </summary>
    public partial class LogonView : MetroWindow
    {

        private readonly IProvider _provider;
        private readonly ILogger _logger;
        private readonly IWaitCursor _waitCursor;
        private readonly ILanguageService _languageService;
        private readonly UserSecuritySettings _userSecuritySettings;
        private readonly ApplicationConfiguration.IApplicationConfiguration _configuration;
        private readonly IDialogService _dialogService;
        private readonly LogonViewModel _logonViewModel;

        public LogonView(LogonViewModel logonViewModel, IProvider provider, ILogger logger, IWaitCursor waitCursor, ILanguageService languageService
            , ApplicationConfiguration.IApplicationConfiguration configuration, IDialogService dialogService)
        {
            _provider = provider;
            _logger = logger;
            _waitCursor = waitCursor;
            _languageService = languageService;
            // The same settings instance is handed to the configure dialog, so what it saves is
            // what RefreshRcardSystems later reads.
            _userSecuritySettings = logonViewModel.UserSecuritySettings;
            _configuration = configuration;
            _dialogService = dialogService;
		    this.DataContext = logonViewModel;
            _logonViewModel = logonViewModel;
            // The view model ends the dialog through its DialogResult.
            logonViewModel.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(LogonViewModel.DialogResult)) DialogResult = logonViewModel.DialogResult; };
            InitializeComponent();
            UserNameBox.Focus();
            // Places the caret after any user name already present in the box.
            if(!string.IsNullOrEmpty(UserNameBox.Text)) UserNameBox.CaretIndex = UserNameBox.Text.Length;
        }

        public string CancelText => _languageService.GetText((int)LogonViewTranslationItems.Exit);
        public string LogOnText => _languageService.GetText((int)LogonViewTranslationItems.LogOn);
        public string SystemNameText => _languageService.GetText((int)LogonViewTranslationItems.SystemName);
        public string UserNameText => _languageService.GetText((int) LogonViewTranslationItems.UserName);
        public string PasswordText => _languageService.GetText((int) LogonViewTranslationItems.Password);
        public string VersionText => _languageService.GetText((int)LogonViewTranslationItems.Version);
        public string ProductName => _languageService.GetText((int)LogonViewTranslationItems.ProductName);

        private void CancelButtonClick(object sender, RoutedEventArgs e)        
        {
            _logger.Debug("Logon cancelled");
            // Closes the dialog with a false result.
            this.DialogResult = false;
        }

        private void ConfigureConnectionsButtonClick(object sender, RoutedEventArgs e)                            
        {
            try
            {
                _logger.Debug("Configuration of connected systems requested");
                // A new view model is built each time, so unselected search results do not carry
                // over between openings.
                Window win = new ConfigureSystemsView(new ConfigureSystemsViewModel(_logger, _provider, _waitCursor, _userSecuritySettings, _languageService),_languageService, _dialogService);
                win.Owner = this;

                // Display dialog
                win.ShowDialog();
                // By now the dialog's Closing handler has saved the selection, so the refresh sees
                // the updated list.
                _logonViewModel.RefreshRcardSystems();
            }
            catch (Exception exc)            
            {
                // Any failure opening the dialog is shown to the user as its exception message
                // only.
                MessageBox.Show(exc.Message);
            }
        }

        private void SelectedLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            // Label properties read the current language on each get, so updating the bindings
            // refreshes them; the choice is then stored under the "Language" key.
            Application.Current.UpdateAllBindings();
            _configuration.SetValue("Language", _languageService.CurrentLanguage.Language.ToString());
        }
    }
}
