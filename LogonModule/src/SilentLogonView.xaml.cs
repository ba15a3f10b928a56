/*
 * Window that logs on without user input. It uses a service address, a guid and an optional
 * identity stored in Application.Current.Properties under the keys defined here.
 * WindowContentRendered passes these, with the current language, to LogonViewModel.LogonSilently.
 * The window then closes with whatever DialogResult the view model sets.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for SilentLogonView.xaml
    /// </summary>
    public partial class SilentLogonView : MetroWindow
    {
        private readonly LogonViewModel _viewModel;
        private readonly ILogger _logger;
        private readonly ILanguageService _languageService;

        /// <summary>
        /// Keys into Application.Current.Properties; the guid and address keys are required and the
        /// identity key is optional.
        /// </summary>
        public const string PropertyAutoLogonServiceAddress = "AutoLogonServiceAddress";
        public const string PropertyAutoLogonGuid = "AutoLogonGuid";
        public const string PropertyAutoLogonIdentity = "AutoLogonIdentity";

        public SilentLogonView(LogonViewModel viewModel, ILogger logger, ILanguageService languageService)
        {
            _viewModel = viewModel;
            _logger = logger;
            _languageService = languageService;
            DataContext = viewModel;
            // The view model ends the dialog through its DialogResult.
            viewModel.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(LogonViewModel.DialogResult)) DialogResult = viewModel.DialogResult; };
            InitializeComponent();
        }


        /// <summary>
        /// Without both required keys, the window closes at once with a false result. Setting
        /// DialogResult needs the window to have been opened with ShowDialog.
        /// </summary>
        private void WindowContentRendered(object sender, EventArgs e)
        {
            
            if (!AreAutoLogonPropertiesDefined())
            {
                _logger.Error("No auto logon properties definied. Exiting silent logon winwow.");
                DialogResult = false;
                return;
            }

            var guid = Application.Current.Properties[PropertyAutoLogonGuid].ToString();
            var address = Application.Current.Properties[PropertyAutoLogonServiceAddress].ToString();

            // A missing identity is passed on as an empty string.
            string identity = "";
            if (
                Application.Current.Properties.Contains(PropertyAutoLogonIdentity))
            {
                identity = Application.Current.Properties[PropertyAutoLogonIdentity].ToString();
            }
            _viewModel.LogonSilently(address, guid, _languageService.CurrentLanguage.Language, identity);
        }

        /// <summary>
        /// Static, so the keys can be checked without creating the window.
        /// </summary>
        public static bool AreAutoLogonPropertiesDefined()
        {
            return Application.Current.Properties.Contains(PropertyAutoLogonGuid) && Application.Current.Properties.Contains(PropertyAutoLogonServiceAddress);
        }
    }
}
