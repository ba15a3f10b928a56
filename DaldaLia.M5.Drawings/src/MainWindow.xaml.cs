/*
 * Runs the drawings program's main window, which is its own binding source. The title and menu
 * captions come from the language service, and the progress bar follows the drawing provider's
 * progress events. Closing happens in two steps: WindowClosing can cancel, and WindowClosed logs
 * off and ends the application.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DaldaLia.HelpServices;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.Drawings
{
	public partial class MainWindow : INotifyPropertyChanged
	{
		private readonly IDrawingProvider _drawingProvider;
		private readonly IProvider _provider;
		private readonly ILogger _logger;
		private readonly ILanguageService _languageService;
		private readonly IHelpService _helpServices;
		private Visibility _progressBarVisible;
		private double _progressBarValue;

        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Tells WPF bindings to reread the named property and does nothing when no one subscribes.
		/// The name must match the property exactly, or the bound view keeps its old value.
		/// </summary>
		protected void NotifyPropertyChange(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}


		public MainWindow(IDrawingProvider drawingProvider, IProvider provider, ILogger logger, ILanguageService languageService, IHelpService helpServices)
		{
			_drawingProvider = drawingProvider;
			_provider = provider;
			_logger = logger;
			_languageService = languageService;
			_helpServices = helpServices;
			InitializeComponent();
			// Joins the localized product name with the system and user names in upper case. For
			// example, product Drawings, system sys1 and user user1 give "Drawings   / SYS1 /
			// USER1".
			Title = String.Format("{0}   / {1} / {2}", ProductNameText, _provider.ConnectionDetails.RcardSystemName.ToUpper(),_provider.ConnectionDetails.UserName.ToUpper());
			// Lets the XAML bind directly to this window's caption and progress properties.
			DataContext = this;
			_drawingProvider.ProgressChangeEvent += _drawingProvider_OnProgressChangeEvent;
			// Hides the bar at zero until the first progress event arrives.
			ProgressBarShow = Visibility.Hidden;
			ProgressBarValue = 0;
		}

		private void _drawingProvider_OnProgressChangeEvent(object sender, ProgressBarEventArgs e)
		{
			// Maps the provider's flag to Visible or Hidden; Hidden keeps the bar's layout space.
			ProgressBarShow = e.ProgressBarShow ? Visibility.Visible : Visibility.Hidden;
			ProgressBarValue = e.ProgressBarValue;
		}

		public Visibility ProgressBarShow
		{
			get { return _progressBarVisible; }
			set
			{
				_progressBarVisible = value;
				NotifyPropertyChange("ProgressBarShow");
			}
		}

		public double ProgressBarValue
		{
			get { return _progressBarValue; }
			set
			{
				_progressBarValue = value;
				NotifyPropertyChange("ProgressBarValue");
			}
		}

		public string FileMenuText
		{
			// Caption getters look the text up on each read and raise no change notification.
			get { return _languageService.GetText(LanguageConstants.DrawingFileMenuItem); }
		}

		public string PrintMenuText
		{
			get { return _languageService.GetText(LanguageConstants.DrawingPrintMenuItem); }
		}

		public string ExitMenuText
		{
			get { return _languageService.GetText(LanguageConstants.DrawingExitMenuItem); }
		}

		public string HelpMenuText
		{
			get { return _languageService.GetText(LanguageConstants.DrawingHelpMenuItem); }
		}

		public string HelpMenuText2
		{
			get { return _languageService.GetText(LanguageConstants.DrawingHelpMenuItemLink); }
		}

		public string AboutMenuText
		{
			get { return _languageService.GetText(LanguageConstants.DrawingAboutMenuItem); }
		}

		public string ProductNameText
		{
			get { return _languageService.GetText(LanguageConstants.DrawingProductName); }
		}
		private void ExitMenuItemClickHandler(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void AboutMenuItemClickHandler(object sender, RoutedEventArgs e)
		{
			Window aboutDialog = new AboutDialog(_languageService,_provider);
			aboutDialog.Owner = this;
			aboutDialog.ShowDialog();
		}

		private void WindowClosed(object sender,EventArgs e)
		{
			try
			{
				// Logs off only when no publish work is running.
				if (_drawingProvider.PublishWorkRunning == false)
				{
					_provider.Logoff();
				}
				Application.Current.Shutdown();
			}
			catch (Exception ex)
			{
				// A failure while logging off is logged, and the application still shuts down.
				_logger.Error(ex);
				Application.Current.Shutdown();
			}
		}

		private void WindowClosing(object sender, CancelEventArgs e)
		{
			// While publish work runs, the window refuses to close without asking.
			if (_drawingProvider.PublishWorkRunning)
			{
				e.Cancel = true;
				return;
			}
			// When the bootstrapper has recorded an exception, the window closes without asking
			// the user to confirm.
			if (Bootstrapper.ExceptionOccured == false)
			{
				if (MessageBox.Show(this, _languageService.GetText(LanguageConstants.ShutdownApplication), _languageService.GetText(LanguageConstants.ExitQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				{
					e.Cancel = true;
					return;
				}
			}
			// Passes the event args as the command parameter, so a shutdown handler can veto the
			// close by setting Cancel, which is checked below.
			if (FenvatiaCommands.ShutdownCommand.CanExecute(e))
			{
				FenvatiaCommands.ShutdownCommand.Execute(e);
			}

			if (e.Cancel)
			{
				_logger.Debug("Shutdown cancelled by a module");
			}
		}

		private void HelpContentMenuItemClickHandler(object sender, RoutedEventArgs e)
		{
			_helpServices.ShowHelpIndex();
		}
	}
}
