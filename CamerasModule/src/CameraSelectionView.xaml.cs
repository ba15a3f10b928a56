using System;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
	/// <summary>
	/// Interaction logic for CameraSelectionView.xaml
	/// </summary>
	public partial class CameraSelectionView : UserControl
    {
        private readonly CameraSelectionViewModel _viewModel;

        /// <summary>
        /// Unity resolves this constructor because it has the most parameters. Setting DataContext
        /// is what lets the XAML bindings reach the camera list.
        /// </summary>
        public CameraSelectionView(CameraSelectionViewModel viewModel)
		{
			InitializeComponent();

		    DataContext = viewModel;
		    _viewModel = viewModel;
		}

	    public CameraSelectionView()
	    {
	    }

	    /// <summary>
	    /// Runs on every unload. The view model is disposed here, so the view is not meant to be
	    /// shown again once it has been unloaded.
	    /// </summary>
	    private void CameraSelectionView_OnUnloaded(object sender, RoutedEventArgs e)
	    {
	        _viewModel.Dispose();
	        // Clean up memory after the view has been unloaded - needed for the dispose logic in the ViewModel to be effective
            GC.Collect();
	    }
	}
}
