using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DaldaLia.M5.Desktop
{
	public class DrawingsSelectionView : UserControl, IComponentConnector
	{
		private bool _contentLoaded;

		public DrawingsSelectionView(DrawingsSelectionViewModel viewModel)
		{
			InitializeComponent();
            DataContext = viewModel;
		}

        /// <summary>
        /// The view owns its view model. Unloading disposes the instance passed to the constructor,
        /// so that instance must not be shared with another view or reused after unload.
        /// </summary>
        private void DrawingsSelectionView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((DrawingsSelectionViewModel)DataContext).Dispose();
            GC.Collect();
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri("/DrawingModule;component/drawingsselectionview.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocater);
		}
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                // Connection 1 wires the Unloaded hook that triggers the disposal above.
                Unloaded += DrawingsSelectionView_OnUnloaded;
            }
            else {
                _contentLoaded = true;
            }
        }
	}
}
