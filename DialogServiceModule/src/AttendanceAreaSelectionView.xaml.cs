/*
 * Gets its view model from the constructor when the container resolves the view, and uses it as
 * the DataContext for its bindings.
 */
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for AttendanceAreaSelectionView.xaml
    /// </summary>
    public partial class AttendanceAreaSelectionView : UserControl
    {
        public AttendanceAreaSelectionView(AttendanceAreaSelectionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
