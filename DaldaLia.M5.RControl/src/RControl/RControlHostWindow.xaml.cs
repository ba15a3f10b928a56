using System.Windows.Media.Animation;
using Dragablz;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// A window that holds drawing tabs torn off the main window; R-Control opens new drawings in it while it is
    /// the active window.
    /// </summary>
    public partial class RControlHostWindow
    {
        public RControlHostWindow(RcontrolViewModel viewModel)
        {
            InitializeComponent();
            Title = viewModel.Title;
            Storyboard.SetTarget(((Storyboard)FindResource("BlinkStoryboard")).Children[0], Tabs);
        }

        public TabablzControl TabsContainer
        {
            get { return Tabs; }
        }
    }
}
