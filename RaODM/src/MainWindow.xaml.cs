/*
 * Main application window. It takes its services from the container and acts as its own binding
 * source for the language list and the communication log. During construction it sets the
 * navigation state from whether local file storage is empty. Once the native window exists it
 * connects USB, and on close it logs off and ends the application. Changing the selected language
 * saves the choice in the configuration.
 */
using System;
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ApplicationConfiguration;
using MahApps.Metro.Controls;
using DaldaLia.HelpServices;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.InternalDeviceTest;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.ODM
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        
        private readonly ObservableCollection<string> _communicationLog = new ObservableCollection<string>();
        private readonly IProvider _provider;
        private readonly IHelpService _helpService;
        private readonly ApplicationConfiguration.ApplicationConfiguration _configuration;
        private readonly CoreUsbManager _coreUsbManager;
        private readonly ILogger _logger;

        public MainWindow(ILogger logger, ViewNavigation viewNavigation, DataStorageFactory dataStorage, IProvider provider, IHelpService helpService, ILanguageService languageService, ApplicationConfiguration.ApplicationConfiguration configuration, CoreUsbManager coreUsbManager)
        {
            _logger = logger;
            _provider = provider;
            _helpService = helpService;
            _configuration = configuration;
            _coreUsbManager = coreUsbManager;
            LanguageService = languageService;
            Languages = languageService.SupportedLanguages;
            // The current language is assigned here, so the setter returns at once and nothing is
            // saved during construction.
            SelectedLanguage = languageService.CurrentLanguage;
            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // this window as soon as they are created.
            DataContext = this;
            InitializeComponent();
            // The binding is registered for the MainWindow class, so any Help command routed to a
            // MainWindow opens topic 91000.
            CommandManager.RegisterClassCommandBinding(typeof(MainWindow), new CommandBinding(ApplicationCommands.Help, (sender, e) =>
            {
                _helpService.ShowHelpTopic(91000);
            }));
            viewNavigation.SetApplicationState(ApplicationState.Normal);
            // An empty file store gives IsEmpty; any stored values give HaveValues.
            viewNavigation.SetDataStorage(dataStorage.IsFileStorageEmpty ? DataStorageState.IsEmpty : DataStorageState.HaveValues);
        }

        public ILanguageService LanguageService { get; set; }

        public ObservableCollection<string> CommunicationLog
        {
            get { return _communicationLog; }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // OnSourceInitialized runs after the native window handle has been created, which is
            // later than the constructor, so USB connects only once the window exists.
            _coreUsbManager.ConnectUsb();
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            try
            {
                // Logoff failures are ignored so that Shutdown(0) is always reached when the
                // window closes.
                _provider?.Logoff();
            }
            catch (Exception)
            {
                
            }
           Application.Current.Shutdown(0);
        }
        /// <summary>
        /// Does not use UI.dialogs as this needs to be available
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal static MessageBoxResult ShowMessageBox(string message)
        {
            return ShowMessageBox(message, null, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        internal static MessageBoxResult ShowMessageBox(string message, string title, MessageBoxButton button, MessageBoxImage icon)
        {
            // Off the UI thread, the call is re-run on the dispatcher, where CheckAccess succeeds
            // and the box is shown. Invoke blocks until then, so retval holds the user's choice
            // rather than its starting Cancel.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                var retval = MessageBoxResult.Cancel;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    title = title ?? Application.Current.MainWindow.Title;
                    retval = ShowMessageBox(message, title, button, icon);
                });
                return retval;
            }
            return MessageBox.Show(Application.Current.MainWindow, message, title, button, icon);
        }

        /// <summary>
        /// Gets the available languages
        /// </summary>
        public ReadOnlyCollection<LanguageInfo> Languages { get; private set; }

        /// <summary>
        /// Gets or sets the selected language
        /// </summary>
        public LanguageInfo SelectedLanguage
        {
            get { return LanguageService.CurrentLanguage; }

            set
            {
                if (value == LanguageService.CurrentLanguage)
                {
                    return;
                }
                LanguageService.CurrentLanguage = value;
                Application.Current.UpdateAllBindings();
                // The language's enum name is stored under "Language", the key Bootstrapper reads
                // when the next instance starts.
                _configuration.SetValue("Language", LanguageService.CurrentLanguage.Language.ToString());
            }
        }
    }

}
