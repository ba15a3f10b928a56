using System;
using System.Windows.Controls;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.ODM.ViewModels;

namespace DaldaLia.M5.ODM.Views
{
    /// <summary>
    /// Shows the progress rows of one job; closes when its view model asks to.
    /// </summary>
    public partial class ProgressView : UserControl, IModelessPopup
    {
        public ProgressView(ProgressViewModel viewModel)
        {
            DataContext = viewModel;
            viewModel.CloseViewRequest += (sender, e) => Close?.Invoke(this, new PopupClosedEventArgs(PopupResult.Close));
            InitializeComponent();
        }

        public event EventHandler<PopupClosedEventArgs> Close;
    }
}
