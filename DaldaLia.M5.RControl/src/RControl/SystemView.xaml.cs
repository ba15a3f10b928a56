/*
 * Code-behind for a WPF view that shows a paged, filterable grid of status items and opens a
 * scenario dialog for the selected rows. Filter buttons, the page buttons, the search box and the
 * page-size box all write paging and filter state into the SystemViewModel taken from DataContext,
 * then call UpdatePage to refresh the list. Two Prism commands share CanExecute, and CanExecute
 * also sets the view model's IsActionsEnabled flag; selection changes re-evaluate both commands.
 * Sorting, column order and column widths are kept in static fields, so every instance of the view
 * shares them. The grid's Sorting, ColumnReordered and width-change handlers fill those fields,
 * and they are applied again when the grid loads.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.RcardModel;
using Application = System.Windows.Application;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Timer = System.Timers.Timer;

namespace DaldaLia.M5.RControl
{
    public partial class SystemView
    {
        #region Private "Constants", Fields and properties

        /// <summary>
        /// Current way the list is sorted
        /// </summary>
        private static SortDescriptionCollection _currentSortDescription;

        /// <summary>
        /// Current order of columns
        /// </summary>
        private static Dictionary<string, ColumnInfo> _currentDisplayMap;

        /// <summary>
        /// Timer for the search box
        /// </summary>
        private Timer _searchTimer;

        #endregion // Private Fields and properties

        #region Constructor, Property changed events and public fields

        /// <summary>
        /// Command for the create scenario button
        /// </summary>
        public ICommand NewScenarioCommand { get; private set; }

        /// <summary>
        /// Command for the execute scenario button
        /// </summary>
        public ICommand ExecuteScenarioCommand { get; private set; }

        /// <summary>
        /// The commands are assigned before InitializeComponent, so they already exist while the
        /// markup is built. The Unloaded subscription undoes the width listeners that
        /// SystemGrid_OnLoaded attaches.
        /// </summary>
        public SystemView()
        {
            NewScenarioCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(CreateNewScenario, CanExecute);
            ExecuteScenarioCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecuteOnMultipleItems, CanExecute);
            InitializeComponent();
            SystemGrid.Unloaded += SystemGrid_OnUnloaded;
        }

        #endregion // Constructor and Property events

        /// <summary>
        /// Is the create or execute scenario command enabled
        /// </summary>
        /// <returns></returns>
        private bool CanExecute()
        {
            // Besides returning a result, this method writes IsActionsEnabled on the view model.
            // Without a DataContext it returns false and leaves that flag untouched.
            var ctx = (SystemViewModel)DataContext;
            if (ctx == null)
                return false;
            
            // The flag starts as true, and each check below can only turn it off.
            ctx.IsActionsEnabled = true;
            if (SystemGrid.SelectedItems.Count < 1)
            {
                ctx.IsActionsEnabled = false;
                return false;
            }

            // Each selected item's entity type is compared with the items at indexes 0 to Count-2,
            // so any mixed selection is found. For example, selecting two doors and a camera fails
            // when the camera meets the first door.
            if (SystemGrid.SelectedItems.Count > 1)
            {
                foreach (var selectedItem in SystemGrid.SelectedItems)
                {
                    for (var index = 0; index < SystemGrid.SelectedItems.Count - 1; index++)
                    {
                        if (((StatusItem)selectedItem).Entity.GetType() !=
                            ((StatusItem)SystemGrid.SelectedItems[index]).Entity.GetType())
                        {
                            ctx.IsActionsEnabled = false;
                            // This break leaves only the inner loop. The check below then leaves
                            // the outer loop as well.
                            break;
                        }
                    }

                    if (!ctx.IsActionsEnabled)
                        break;
                }
            }

            // By this point every selected entity has the same type, so testing the first item
            // rules out a selection made up only of cameras.
            if (ctx.IsActionsEnabled && ((StatusItem)SystemGrid.SelectedItems[0]).Entity is CameraModel)
            {
                ctx.IsActionsEnabled = false;
            }

            // Any selected row whose drawing item Id or DrawingId is -1 disables the actions, even
            // when all types match.
            if (SystemGrid.SelectedItems.Cast<object>().Where(selectedItem => ((StatusItem)selectedItem).Status.DrawingItem.Id == -1 || ((StatusItem)selectedItem).Status.DrawingItem.DrawingId == -1).Any())
            {
                ctx.IsActionsEnabled = false;
            }

            return ctx.IsActionsEnabled;
        }


        #region Help methods buttons

        /// <summary>
        /// Filter the item list
        /// </summary>
        private void ButtonFilterClick(object sender, RoutedEventArgs e)
        {
            var ctx = (SystemViewModel)DataContext;
            if (ctx == null)
                return;

            // The view goes back to the first page before applying the new filter.
            ctx.CurrentPage = 0;
            // The clicked button's Name is used directly as the filter key, so renaming a filter
            // button in the markup changes the filter sent to UpdatePage.
            var filterString = ((Button)sender).Name;
            ctx.FilterString = filterString;
            ctx.UpdatePage(filterString, 0);
        }

        /// <summary>
        /// Change page
        /// </summary>
        private void ChangePage(object sender, RoutedEventArgs e)
        {
            var ctx = (SystemViewModel)DataContext;
            if (ctx == null)
                return;

            // A wait cursor is set and DoEvents pumps messages so the cursor shows before the
            // update, which may take a while. The cursor is reset after the update.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            var button = (Button)sender;
            var nrOfPages = ctx.GetNrOfPages();

            // A button with any other name leaves the page unchanged but still refreshes it.
            if (button.Name.Equals("PrevPageButton"))
            {
                if (ctx.CurrentPage > 0)
                    ctx.CurrentPage--;
            }
            else if (button.Name.Equals("NextPageButton"))
            {
                // The page advances while it is below the value from GetNrOfPages. If that value
                // is 3, pages 0 to 3 can be reached.
                if (ctx.CurrentPage < nrOfPages)
                    ctx.CurrentPage++;
            }

            ctx.UpdatePage(ctx.FilterString, ctx.CurrentPage);

            System.Windows.Forms.Cursor.Current = Cursors.Default;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Search by filter from the search box
        /// </summary>
        private void SearchFilterBoxTextChanged(object sender, EventArgs e)
        {
            var ctx = (SystemViewModel)DataContext;
            if (null == ctx)
                return;

            // This works as a debounce. The first keystroke creates a one-shot timer, and later
            // keystrokes restart it, so the search runs once SEARCH_TIME_M_SECONDS pass without
            // typing.
            if (_searchTimer == null)
            {
                _searchTimer = new Timer(RcontrolViewModel.SEARCH_TIME_M_SECONDS) { AutoReset = false };
                // Elapsed is raised off the UI thread, so the work is sent to the dispatcher
                // before it reads SearchFilterBox.Text or changes the view model. The lambda
                // captures the ctx that was current when the timer was created.
                _searchTimer.Elapsed += (o, args) => Task.Factory.StartNew(() =>
                       Application.Current.Dispatcher.Invoke(() =>
                        {
                            ctx.CurrentPage = 0;
                            ctx.LastSearchText = SearchFilterBox.Text;
                            // The search uses the box's own name as the filter key, just as the
                            // filter buttons use their names.
                            ctx.FilterString = "SearchFilterBox";
                            ctx.UpdatePage(ctx.FilterString, ctx.CurrentPage);
                        }));
                _searchTimer.Start();
            }
            else
            {
                // Stop followed by Start resets the countdown to the full interval.
                _searchTimer.Stop();
                _searchTimer.Start();
            }
        }

        /// <summary>
        /// Grid doubleclick event for system grid
        /// </summary>
        private void SystemGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(SystemGrid.SelectedItem == null)
                return;

            // The visual tree is walked up from the clicked element to the nearest cell or column
            // header. A double-click on anything else is ignored.
            var originalSource = (DependencyObject)e.OriginalSource;
            while (originalSource != null && !(originalSource is DataGridCell || originalSource is DataGridColumnHeader))
            {
                originalSource = VisualTreeHelper.GetParent(originalSource);
            }
            if (originalSource == null) return;

            bool headerClicked = originalSource is DataGridColumnHeader;
            if (headerClicked)
                return;

            // DataContext is cast without a null check here.
            var ctx = (SystemViewModel)DataContext;
            var status = ((StatusItem)SystemGrid.SelectedItem).Status;
            ctx.IvModel.DisplayDrawing(status.Drawing, status.DrawingItem, false, true);

            // The same drawing display is run a second time. A background thread queues it on the
            // UI thread with Invoke, so the 50 ms sleep inside it also runs on the UI thread.
            new Thread(() => Application.Current.Dispatcher.Invoke(() =>
            {
                //Ugly but will work sice currently SystemViewModel doesn't support DrawingItem synch. events
                //and it's not reccomended to implement it for only one view
                Thread.Sleep(50);
                ctx.IvModel.DisplayDrawing(status.Drawing, status.DrawingItem, false, true);
            })).Start();
        }

        /// <summary>
        /// Additional initiation if supporting like language
        /// </summary>
        private void SystemView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Column headers and button captions are set from the language service first. The two
            // text boxes then get back the search text and page size saved on the view model.
            InitLanguage();
            var ctx = (SystemViewModel)DataContext;
            SearchFilterBox.Text = ctx.LastSearchText;
            NrOfObjPerPageBox.Text = ctx.LastNrObjText;
        }
        #endregion

        #region Context menu methods

        /// <summary>
        /// Make Action on selected items
        /// </summary>
        private void ExecuteOnMultipleItems()
        {
            var ctx = (SystemViewModel)DataContext;
            // Each selected status item's drawing item is wrapped in a drawing-item view model by
            // the factory. The cast to StatusItem assumes the grid holds only StatusItem rows.
            IList<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> list = SystemGrid.SelectedItems.Cast<StatusItem>().Select(item => InteractiveDrawingItemFactory.CreateViewModel(item.Status.DrawingItem, ctx.IvModel)).ToList();
            try
            {
                // The dialog is built inside the try block, so errors from the view model
                // constructor are also caught. Rows with an Id or DrawingId of -1 then cancel the
                // dialog without any message.
                var viewDialog = new SaveScenarioView(new SaveScenarioViewModel(list));
                if (list.Any(item => item.DrawingItem.Id == -1 || item.DrawingItem.DrawingId == -1)) return;
                viewDialog.ShowDialog();
            }
            catch (Exception exc)
            {
                // An exception whose message contains "camera", in any case, is dropped without
                // feedback. Every other exception shows a localized message box.
                if (exc.Message.IndexOf(@"camera", StringComparison.OrdinalIgnoreCase) != -1)
                    return;

                MessageBox.Show(Application.Current.MainWindow, RcontrolViewModel.LanguageService.GetText(62128), RcontrolViewModel.LanguageService.GetText(62129), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Control create scenario dialog
        /// </summary>
        private void CreateNewScenario()
        {
            var ctx = (SystemViewModel)DataContext;
            // If the interactive view model reports that a login is needed, nothing happens.
            if (ctx.IvModel.IsLoginNeeded())
                return;

            IList<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> list = SystemGrid.SelectedItems.Cast<StatusItem>().Select(item => InteractiveDrawingItemFactory.CreateViewModel(item.Status.DrawingItem, ctx.IvModel)).ToList();
            try
            {
                // Unlike ExecuteOnMultipleItems, this dialog model also receives the scenarios
                // view model and the interactive view model.
                var viewDialog = new SaveScenarioView(new SaveScenarioViewModel(list, ctx.ScenariosViewModel, ctx.IvModel));
                if (list.Any(item => item.DrawingItem.Id == -1 || item.DrawingItem.DrawingId == -1)) return;
                viewDialog.ShowDialog();
            }
            catch (Exception exc)
            {
                // The same rule applies here: camera-related failures are silent, and all others
                // show a message box.
                if (exc.Message.IndexOf(@"camera", StringComparison.OrdinalIgnoreCase) != -1)
                    return;

                MessageBox.Show(Application.Current.MainWindow, RcontrolViewModel.LanguageService.GetText(62128), RcontrolViewModel.LanguageService.GetText(62129), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion

        #region Grid cell change methods

        /// <summary>
        /// Method for when to enable context menu execute
        /// </summary>
        private void SystemGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)NewScenarioCommand).RaiseCanExecuteChanged();
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)ExecuteScenarioCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Method that preserves the grid cell sorting
        /// </summary>
        private void SystemGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // During Sorting the column still holds its previous direction, so the new direction
            // is worked out here. Null or Descending becomes Ascending, and Ascending becomes
            // Descending.
            var newSortDir = ListSortDirection.Ascending;
            if (e.Column.SortDirection is ListSortDirection direction && direction == ListSortDirection.Ascending)
                newSortDir = ListSortDirection.Descending;
            // Only one sort key is kept. Each header click replaces the stored collection, which
            // is static and shared by every view.
            _currentSortDescription = new SortDescriptionCollection { new SortDescription(e.Column.SortMemberPath, newSortDir) };
        }

        /// <summary>
        /// Method that preserves the column order
        /// </summary>
        private void SystemGrid_OnColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            if (sender == null)
                return;

            if (_currentDisplayMap == null)
                _currentDisplayMap = new Dictionary<string, ColumnInfo>();

            // A reorder takes a snapshot of every column's display index and width, keyed by
            // header text. Headers come from InitLanguage, so the keys follow the current
            // language.
            foreach (DataGridColumn column in SystemGrid.Columns)
            {
                var header = (string)column.Header;
                if (_currentDisplayMap.ContainsKey(header))
                {
                    _currentDisplayMap[header].DisplayIndex = column.DisplayIndex;
                    // DisplayValue is the column's computed pixel width, and the loaded handler
                    // later restores it as a fixed width.
                    _currentDisplayMap[header].Width = column.Width.DisplayValue;
                }
                else
                {
                    _currentDisplayMap.Add(header, new ColumnInfo { DisplayIndex = column.DisplayIndex, Width = column.Width.DisplayValue });
                }
            }
        }

        /// <summary>
        /// Value change event handler updates column order and width
        /// </summary>
        private void ColumnWidthPropertyChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            if (_currentDisplayMap == null)
                _currentDisplayMap = new Dictionary<string, ColumnInfo>();

            // Only text columns are tracked. Width changes on columns of any other type are
            // ignored.
            if (!(sender is DataGridTextColumn dgtc))
                return;
            // Every column whose header equals the changed column's header is selected. With
            // duplicate headers, all of them share one map entry filled from the changed column.
            var columnNames = SystemGrid.Columns.Where(c => c.Header.Equals(dgtc.Header)).Select(column => (string)column.Header);
            foreach (var columnName in columnNames)
            {
                if (_currentDisplayMap.ContainsKey(columnName))
                {
                    _currentDisplayMap[columnName].DisplayIndex = dgtc.DisplayIndex;
                    _currentDisplayMap[columnName].Width = dgtc.Width.DisplayValue;
                }
                else
                {
                    _currentDisplayMap.Add(columnName, new ColumnInfo { DisplayIndex = dgtc.DisplayIndex, Width = dgtc.Width.DisplayValue });
                }
            }
        }

        /// <summary>
        /// Unloaded event detaches the column width handlers
        /// </summary>
        private void SystemGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The descriptor targets ActualWidth, the same property that the loaded handler
            // attaches to. The same handler delegate is removed from each column.
            var prop = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            foreach (var column in SystemGrid.Columns)
            {
                prop.RemoveValueChanged(column, ColumnWidthPropertyChanged);
            }
        }

        /// <summary>
        /// Loaded event updates width and order, restore sorting
        /// </summary>
        private void SystemGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // AddValueChanged is called each time the grid loads. Any earlier attachment is removed
            // first, and SystemGrid_OnUnloaded detaches the handler again.
            var prop = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            foreach (var column in SystemGrid.Columns)
            {
                prop.RemoveValueChanged(column, ColumnWidthPropertyChanged);
                prop.AddValueChanged(column, ColumnWidthPropertyChanged);
            }

            // Only columns whose header is in the map are changed. Any other column keeps the
            // index and width from the markup.
            if (_currentDisplayMap != null)
            {
                foreach (var column in SystemGrid.Columns)
                {
                    var header = (string)column.Header;
                    if (_currentDisplayMap.ContainsKey(header))
                    {
                        column.DisplayIndex = _currentDisplayMap[header].DisplayIndex;
                        // The width is restored as a fixed pixel length. Because the width
                        // listener is already attached, the resulting layout may write the map
                        // again.
                        column.Width = new DataGridLength(_currentDisplayMap[header].Width);
                    }
                }
            }
            // Without a stored sort, the default view keeps whatever order it has.
            if (_currentSortDescription == null) return;
            // Existing sort descriptions are cleared first, so the stored sort is not stacked onto
            // an earlier one.
            CollectionViewSource.GetDefaultView(((SystemViewModel)DataContext).SystemItems).SortDescriptions.Clear();
            foreach (var sd in _currentSortDescription)
            {
                CollectionViewSource.GetDefaultView(((SystemViewModel)DataContext).SystemItems).SortDescriptions.Add(sd);
                // The sort arrow is set on the first column whose SortMemberPath matches, and the
                // break skips any further matches.
                var columns = SystemGrid.Columns.Where(column => column.SortMemberPath.Equals(sd.PropertyName)).ToList();
                foreach (var column in columns)
                {
                    column.SortDirection = sd.Direction;
                    break;
                }
            }
        }

        /// <summary>
        /// Nr of objects per page change event
        /// </summary>
        private void NrOfObjPerPageBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var ctx = (SystemViewModel)DataContext;
            if (ctx == null)
                return;

            // Only positive integers are accepted. For example, "25" sets PageSize to 25, while
            // "0", "-3" or "abc" put the current PageSize back into the box.
            if (int.TryParse(NrOfObjPerPageBox.Text, out var parsedTextBoxInput) && parsedTextBoxInput > 0)
            {
                ctx.PageSize = parsedTextBoxInput;
                // The parsed number is saved, not the raw text, so " 25" is stored as "25".
                ctx.LastNrObjText = parsedTextBoxInput.ToString() ?? "";
            }
            else
            {
                // Writing the text raises this handler again, and the second pass parses a valid
                // value that matches the current PageSize.
                NrOfObjPerPageBox.Text = ctx.PageSize.ToString() ?? "";
            }
        }

        /// <summary>
        /// String for the status label
        /// </summary>
        public string SystemItemsShowingText => RcontrolViewModel.LanguageService.GetText(62183);

        /// <summary>
        /// String for the status label
        /// </summary>
        public string SystemItemsGridCountText => RcontrolViewModel.LanguageService.GetText(62151);

        /// <summary>
        /// String for the statustext below the page box
        /// </summary>
        public string PageBoxToolTipText => RcontrolViewModel.LanguageService.GetText(62184);

        /// <summary>
        /// Method for changing language
        /// </summary>
        private void InitLanguage()
        {
            // Headers are set by position, so the grid needs at least five columns. These header
            // strings are also the keys of the stored column layout.
            SystemGrid.Columns[0].Header = RcontrolViewModel.LanguageService.GetText(62092);
            SystemGrid.Columns[1].Header = RcontrolViewModel.LanguageService.GetText(62079);
            SystemGrid.Columns[2].Header = RcontrolViewModel.LanguageService.GetText(62093);
            SystemGrid.Columns[3].Header = RcontrolViewModel.LanguageService.GetText(61322);
            SystemGrid.Columns[4].Header = RcontrolViewModel.LanguageService.GetText(62094);

            AllFilter.Content = RcontrolViewModel.LanguageService.GetText(62002);
            SectionFilterButton.Content = RcontrolViewModel.LanguageService.GetText(62095);
            AlarmAreaFilterButton.Content = RcontrolViewModel.LanguageService.GetText(62096);
            AttendanceAreaFilterButton.Content = RcontrolViewModel.LanguageService.GetText(62097);
            CameraFilterButton.Content = RcontrolViewModel.LanguageService.GetText(62098);
            DoorFilterButton.Content = RcontrolViewModel.LanguageService.GetText(62003);
            // An ellipsis is appended to these two captions after the localized text.
            SaveScenarioButton.Content = RcontrolViewModel.LanguageService.GetText(62114) + "...";
            MeasuresButton.Content = RcontrolViewModel.LanguageService.GetText(62115) + "...";
        }

        #endregion

        /// <summary>
        ///     Helper class only for keeping the display order of the columns
        ///     as if current order in the grid is the standard partly implemented
        ///     in prism library with the column width etc.
        /// </summary>
        private class ColumnInfo
        {
            #region Properties

            /// <summary>
            /// Index for grid columns
            /// </summary>
            public int DisplayIndex { get; set; }

            /// <summary>
            /// Width of grid columns
            /// </summary>
            public double Width { get; set; }

            #endregion
        }
    }
}
