using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// The R-Control cell of a drawing in the drawing list: ticking it shows the drawing in R-Control.
    /// </summary>
    public partial class DrawingRcontrolRelationView : UserControl
    {
        public DrawingRcontrolRelationView()
        {
            InitializeComponent();
        }

        private void ShowInRcontrolClick(object sender, RoutedEventArgs e)
        {
            var drawing = DataContext as DrawingViewModel;
            drawing?.UpdateShowInRcontrol(((CheckBox)sender).IsChecked == true);
        }
    }
}
