/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
    public partial class DrawingUnitRelationView : UserControl
    {
        public DrawingUnitRelationView()
        {
            InitializeComponent();
        }
    }
}
