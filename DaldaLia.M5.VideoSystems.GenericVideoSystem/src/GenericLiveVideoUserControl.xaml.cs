/*
 * Code-behind for the live video view. After loading the XAML, each control gets a new
 * GenericLiveVideoViewModel for the given camera as its DataContext.
 */
using DaldaLia.M5.VideoSystems.VideoSystemContract;
using System.Windows.Controls;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    /// <summary>
    /// Interaction logic for GenericLiveVideoUserControl.xaml
    /// </summary>
    public partial class GenericLiveVideoUserControl
    {
        internal GenericLiveVideoUserControl(GenericCamera currentCamera)
        {
            InitializeComponent();
            DataContext = new GenericLiveVideoViewModel(currentCamera);
        }
    }
}
