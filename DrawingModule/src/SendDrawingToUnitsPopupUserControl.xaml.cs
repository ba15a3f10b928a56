/*
 * Code-behind for a modal popup that shows a SendDrawingToUnitsViewModel along with localized
 * label texts. The popup closes when the view model raises ClosePopup, which runs Closing: the
 * result is set to Cancel, and Close is raised to whoever hosts the popup. Confirmation goes
 * through the OkCommand property, which hands out the view model's ExecuteMappingCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for SendDrawingToUnitsPopupUserControl.xaml
    /// </summary>
    public partial class SendDrawingToUnitsPopupUserControl : IModalPopup
    {
        private readonly SendDrawingToUnitsViewModel _viewModel;
        private readonly ILanguageService _languageService;

        public SendDrawingToUnitsPopupUserControl(SendDrawingToUnitsViewModel viewModel, ILanguageService languageService)
        {
            _viewModel = viewModel;
            _languageService = languageService;
            InitializeComponent();
            // Set the provided viewModel as datacontext for this view
            DataContext = viewModel;

            // Lets the view model close the popup; that close takes the same Closing path as a
            // close started by the host.
            viewModel.ClosePopup += ClosePopup;
        }

        private void ClosePopup(object sender, EventArgs eventArgs)
        {
            Closing();
        }        
        
        public ICommand OkCommand
        {
            get { return _viewModel.ExecuteMappingCommand; }
        }

        public event EventHandler<PopupClosedEventArgs> Close;
        
        public void Displayed()
        {
        }

        /// <summary>
        /// Every close through this path reports Cancel.
        /// </summary>
        public void Closing()
        {
            PopupResult = PopupResult.Cancel;
            OnPopupClosing();
        }

        private void OnPopupClosing()
        {
            if (Close != null)
            {
                Close(this, new PopupClosedEventArgs(PopupResult));
            }
        }

        public PopupResult PopupResult
        {
            get;
            set;
        }

        /// <summary>
        /// Explicit interface implementation, so the interface method and the public OkCommand
        /// property can share a name.
        /// </summary>
        void IModalPopup.OkCommand()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each label getter asks the language service on every read; nothing is cached.
        /// </summary>
        public string DrawingsText
        {
            get { return _languageService.GetText(59350); }
        }

        public string SendAllDrawingsText
        {
            get { return _languageService.GetText(59351); }
        }

        public string SendOneDrawingText
        {
            get { return _languageService.GetText(59352); }
        }

        public string UnitsText
        {
            get { return _languageService.GetText(59353); }
        }

        public string SendDrawingToAllUnitsText
        {
            get { return _languageService.GetText(59354); }
        }

        public string UpdateOneUnitText
        {
            get { return _languageService.GetText(59355); }
        }
    }
}
