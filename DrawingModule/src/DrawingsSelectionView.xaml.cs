/*
 * Hosts the drawings-selection screen: it takes its view model as DataContext and disposes of that
 * view model when the control unloads.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DaldaLia.M5.Desktop
{
	public partial class DrawingsSelectionView : UserControl
	{
		public DrawingsSelectionView(DrawingsSelectionViewModel viewModel)
		{
			InitializeComponent();
            DataContext = viewModel;
		}

        /// <summary>
        /// The cast expects DataContext to still hold a DrawingsSelectionViewModel, as the
        /// constructor set it.
        /// </summary>
        private void DrawingsSelectionView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((DrawingsSelectionViewModel)DataContext).Dispose();
            GC.Collect();
        }
	}
}
