/*
 * Shows an unknown device through a DeviceViewModel, the same model type the pending view uses.
 */
using MahApps.Metro.Controls;
using DaldaLia.M5.ODM.ViewModels;

namespace DaldaLia.M5.ODM.Views
{
    public partial class UnknownDeviceView : MetroContentControl
    {
        public UnknownDeviceView(DeviceViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
