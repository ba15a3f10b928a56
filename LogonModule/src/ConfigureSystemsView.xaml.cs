/*
 * Code-behind for the window where the user chooses which systems are offered at logon. The view
 * model becomes the data context. Its SystemsFound event drives a toast over the systems grid
 * after each search, and the window's Closing event is routed to the view model's OnWindowClosing
 * so the choice is saved on every close. Label text comes from the language service through
 * read-only properties.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.Desktop
{
	/// <summary>
	/// Interaction logic for ConfigureSystemsView.xaml
	/// </summary>
	public partial class ConfigureSystemsView : MetroWindow
	{

        private readonly ILanguageService _languageService;
        private readonly IDialogService _dlgService;

        public ConfigureSystemsView(ConfigureSystemsViewModel viewModel, ILanguageService languageService, IDialogService dlgService)
        {
            _languageService = languageService;
            _dlgService = dlgService;
		    DataContext = viewModel;
            viewModel.SystemsFound += ViewModelOnSystemsFound;
            // Borrows the icon of the currently active window; if no window is active the
            // null-conditional leaves Icon null.
            Icon = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive)?.Icon;
            InitializeComponent();
		    // Hooked after InitializeComponent; any close, including CloseButton_Click, prunes
		    // unselected systems and saves the settings.
		    Closing += viewModel.OnWindowClosing;
		}

        private void ViewModelOnSystemsFound(object sender, SystemsFoundEventArgs e)
        {
            // The message is fixed text, not taken from the language service; for example 3
            // systems with an error gives the count line, a blank line, then the error line.
            var text = $"{e.FoundSystemsCount} system hittades.";
            if (e.ErrorOccured)
            {
                text += "\n\n";
                text += "Fel har inträffat under sökning.";
            }
            // The toast is anchored to SystemsGrid at offset (50,150).
            _dlgService.ShowToastMessage(SystemsGrid, text, new Point(50,150));
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each label is looked up on every read, so it follows the service's current language.
        /// </summary>
        public string SelectSystemsToShowOnLoginText => _languageService.GetText((int) MainWindowControlTranslationItems
            .WhatSystemsWillBeShownWhenLoggingIn);

        public string CloseText => _languageService.GetText((int) MainWindowControlTranslationItems.Close);

        public string SearchSystemOnNetworkText => _languageService.GetText((int)MainWindowControlTranslationItems.SearchSystemOnNetwork);

        public string SearchSystemOnLocalText => _languageService.GetText((int) MainWindowControlTranslationItems.SearchSystemOnLocal);

        public string EnterSerevrAdressText => _languageService.GetText((int)MainWindowControlTranslationItems.EnterServerAdressManually);
        /// <summary>
        /// ConnectToSystemText and ConnectToServerText resolve the same translation item.
        /// </summary>
        public string ConnectToSystemText => _languageService.GetText((int) MainWindowControlTranslationItems.ConnectToServer);
        public string ConnectToServerText => _languageService.GetText((int)MainWindowControlTranslationItems.ConnectToServer);
    }
}
