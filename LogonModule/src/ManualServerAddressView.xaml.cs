/*
 * Window for typing a server address by hand; it copies the active window's icon and closes with
 * whatever DialogResult its view model sets, which is how ConnectAndClose ends the dialog.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for ManualServerAddressView.xaml
    /// </summary>
    public partial class ManualServerAddressView : MetroWindow
    {
        public ManualServerAddressView(ManualServerAddressViewModel viewModel)
        {
            DataContext = viewModel;
            // The view model ends the dialog through its DialogResult.
            viewModel.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(ManualServerAddressViewModel.DialogResult)) DialogResult = viewModel.DialogResult; };
			Icon = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive)?.Icon;
			InitializeComponent();
        }
    }
}
