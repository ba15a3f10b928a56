/*
 * Code-behind for the system-selection tree. It binds the injected SystemSelectionViewModel as
 * DataContext and mirrors each TreeView selection into its SelectedItem for dragging. It disposes
 * the view model when the view unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
    public partial class SystemSelectionView
    {
        private readonly SystemSelectionViewModel _viewModel;

        public SystemSelectionView(SystemSelectionViewModel viewModel)
        {
            InitializeComponent();

            // nastavení ViewModelu
            DataContext = viewModel;
            _viewModel = viewModel;
        }

        private void TreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.SelectedItem = ((TreeView)sender).SelectedItem;
        }

        private void SystemSelectionView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.Dispose();
            GC.Collect();
        }
    }
}
