/*
 * Code-behind for the alarm-system tree. It sets the injected AlarmSystemTreeViewModel as
 * DataContext and copies every TreeView selection into the view model's SelectedItem, where drag
 * and drop reads it. It disposes the view model when the control unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
    public partial class AlarmSystemTreeControl
    {
        private readonly AlarmSystemTreeViewModel _viewModel;

        public AlarmSystemTreeControl(AlarmSystemTreeViewModel viewModel)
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

        private void AlarmSystemTreeControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.Dispose();
            GC.Collect();
        }        
    }
}
