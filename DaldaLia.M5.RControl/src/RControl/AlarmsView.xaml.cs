/*
 * Code-behind for an alarm list: on load it takes its AlarmsViewModel from DataContext, sets
 * localized texts and sorts the grid. Grid selection is mirrored into the view model's
 * SelectedAlarms, which signing acts on, and double-clicking a row shows that alarm's drawing.
 * Signing and printing stop early when IvModel.IsLoginNeeded() returns true. The auto-print
 * checkbox keeps a printer-configured document in the static
 * AlarmPrinter.GlobalAlarmPrintDocument, shared beyond this view. The handlers use _viewModel,
 * which is set only in the Loaded handler.
 */
using System;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using RcontrolLanguage;

namespace DaldaLia.M5.RControl
{
	/// <summary>
	/// Interaction logic for AlarmsView.xaml
	/// </summary>
	public partial class AlarmsView
	{
		private AlarmsViewModel _viewModel;

		public AlarmsView()
		{
			InitializeComponent();
		}

		private void AlarmsViewLoaded(object sender, EventArgs e)
		{
			_viewModel = (AlarmsViewModel)DataContext;

			InitLanguage();
			_viewModel.SortAlarmGrid();
		}

		private void AlarmGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (AlarmGrid.SelectedItem == null)
			{
				return;
			}

			DependencyObject clickedObject = (DependencyObject)e.OriginalSource;
			// Walks up the visual tree from the clicked element until it reaches a cell, a column
			// header or the root, where GetParent yields null.
			while (clickedObject != null && !(clickedObject is DataGridCell) && !(clickedObject is DataGridColumnHeader))
			{
				clickedObject = VisualTreeHelper.GetParent(clickedObject);
			}

			// A double-click on a header should not open the drawing of whichever row was already
			// selected.
			if (clickedObject is DataGridColumnHeader)
			{
				return;
			}

			AlarmViewModel alarmViewModel = (AlarmViewModel)AlarmGrid.SelectedItem;
			alarmViewModel?.ShowDrawing();
		}

		/// <summary>
		/// The grid's selection is what signing acts on.
		/// </summary>
		private void AlarmGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Removed items go first, so an alarm that appears in both lists ends up in
			// SelectedAlarms.
			foreach (AlarmViewModel alarm in e.RemovedItems)
				_viewModel.SelectedAlarms.Remove(alarm);
			foreach (AlarmViewModel alarm in e.AddedItems)
				_viewModel.SelectedAlarms.Add(alarm);
		}

		private void SignButtonClick(object sender, RoutedEventArgs e)
		{
			e.Handled = true;

			if (_viewModel.IvModel.IsLoginNeeded())
			{
				return;
			}

			_viewModel.SignSelectedAlarms();
		}

		private void PrintButtonClick(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;

			if (_viewModel.IvModel.IsLoginNeeded())
			{
				return;
			}

			AlarmViewModel alarm = (AlarmViewModel)AlarmGrid.SelectedItem;

			if (alarm?.Alarm == null)
			{
				return;
			}

			if (alarm.UnitStatusForPrinting?.Drawing == null)
			{
				return;
			}

			System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog { Document = new PrintDocument() };
			// A cancelled dialog gives a null document, so nothing is printed.
			PrintDocument document = printDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK ? null : printDialog.Document;

			if (document == null)
			{
				return;
			}

			AlarmPrinter.Print(alarm.Alarm, alarm.UnitStatusForPrinting, alarm.UnitStatusForPrinting.Drawing, _viewModel.AlarmRefs, _viewModel.Zones, _viewModel.IvModel, document);
		}

		private void AutoPrintAlarmCheckBox_OnChecked(object sender, RoutedEventArgs e)
		{
			// When a document is already stored, no new printer dialog is shown.
			if (AlarmPrinter.GlobalAlarmPrintDocument != null)
			{
				return;
			}

			var printDialog = new System.Windows.Forms.PrintDialog { Document = new PrintDocument() };

			// On cancel the checkbox is unticked again, so it never shows auto-print on without a
			// document.
			if (printDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				((CheckBox)sender).IsChecked = false;
				AlarmPrinter.GlobalAlarmPrintDocument = null;
				return;
			}

			AlarmPrinter.GlobalAlarmPrintDocument = printDialog.Document;
		}

		private void CheckBoxClick(object sender, RoutedEventArgs e)
		{
			// Dropping the document here lets the next check open the printer dialog again, since
			// the checked handler skips it while one is stored.
			if (!_viewModel.AutomaticAlarmPrintout)
			{
				AlarmPrinter.GlobalAlarmPrintDocument = null;
			}
		}

		private void InitLanguage()
		{
			// Indices 1 to 4 must match the XAML column order; column 0 gets no header here.
			AlarmGrid.Columns[1].Header = RcontrolViewModel.LanguageService.GetText((int)ETextId.mTime);
			AlarmGrid.Columns[2].Header = RcontrolViewModel.LanguageService.GetText((int)ETextId.mSignal);
			AlarmGrid.Columns[3].Header = RcontrolViewModel.LanguageService.GetText((int)ETextId.mAlarmConfirmation);
			AlarmGrid.Columns[4].Header = RcontrolViewModel.LanguageService.GetText((int)ETextId.mUser);

			AutoPrintAlarmCheckBox.Content = RcontrolViewModel.LanguageService.GetText((int)ETextId.mAutoPrintAlarm);
		}
	}
}
