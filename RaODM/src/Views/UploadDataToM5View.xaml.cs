/*
 * Upload view, bound to the UploadDataToM5ViewModel it is given, set before the XAML loads.
 */
using MahApps.Metro.Controls;
using DaldaLia.M5.ODM.ViewModels;

namespace DaldaLia.M5.ODM.Views
{
    public partial class UploadDataToM5View : MetroContentControl
    {
        public UploadDataToM5View(UploadDataToM5ViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
