/*
 * Shows a device update through a DeviceViewModel, set as DataContext before its XAML loads.
 */
using MahApps.Metro.Controls;
using DaldaLia.M5.ODM.ViewModels;

namespace DaldaLia.M5.ODM.Views
{
    public partial class UpdateDeviceView : MetroContentControl
    {
        public UpdateDeviceView(DeviceViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
