/*
 * Shows the start screen, bound to its StartScreenViewModel, which is set before the XAML loads.
 */
using MahApps.Metro.Controls;
using DaldaLia.M5.ODM.ViewModels;

namespace DaldaLia.M5.ODM.Views
{
    public partial class StartScreenView : MetroContentControl
    {
        public StartScreenView(StartScreenViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
