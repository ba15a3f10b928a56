/*
 * Shows a tree of drawings, opens the clicked one through a shared command, and filters items by
 * header text as the user types. Each keystroke restarts a one-shot timer, so filtering runs only
 * after the view model's search delay passes without typing. The timer fires off the UI thread, so
 * the tree work is sent to the application dispatcher. A search hides items whose headers don't
 * match and shows and expands the ancestors of matches; an empty box makes every item visible and
 * collapsed again.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DaldaLia.M5.Resources;
using DaldaLia.M5.RcardModel;
using Timer = System.Timers.Timer;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    ///     Interaction logic for DrawingTreeView.xaml
    /// </summary>
    public partial class DrawingTreeView : UserControl
    {
        /// <summary>
        /// Created on the first keystroke and reused afterwards.
        /// </summary>
        private Timer _searchTimer;

        public DrawingTreeView()
        {
            InitializeComponent();
        }

        #region Event handlers

        /// <summary>
        ///     Show drawing when the drawing item in list is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawingTreeMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the main window's drawing popup, if it has one, before a drawing is shown.
            var drawingPopup =
                RcontrolViewModel.FindChild<Popup>(Application.Current.MainWindow,
                    "DrawingPopup");
            if (drawingPopup != null)
                drawingPopup.IsOpen = false;
            var selectedItem = (TreeViewItem) ((TreeView) sender).SelectedItem;
            // Items with no Tag hold no drawing, so clicking them shows nothing.
            if (selectedItem == null || selectedItem.Tag == null) return;
            var selectedDrawing = (DrawingModel) selectedItem.Tag;
            if (selectedDrawing == null)
                return;
            RcoCommands.ShowDrawingCommand.Execute(selectedDrawing);
            // Clearing raises TextChanged, so after the delay the empty-text branch resets the
            // tree.
            SearchFilterDrawingBox.Clear();
        }

        #region Search gui

        private void SearchFilterDrawingBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_searchTimer == null)
            {
                // AutoReset false makes each Start fire Elapsed once.
                _searchTimer = new Timer(RcontrolViewModel.SEARCH_TIME_M_SECONDS) {AutoReset = false};
                _searchTimer.Elapsed += (o, args) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (string.IsNullOrEmpty(SearchFilterDrawingBox.Text))
                            {
                                RecursiveReset(DrawingTree.Items);
                                return;
                            }

                            RecursiveSearch(DrawingTree.Items, SearchFilterDrawingBox.Text);
                        });
                    });
                };
                _searchTimer.Start();
            }
            else
            {
                // Stop then Start restarts the countdown. Keys typed faster than the delay
                // therefore give a single search, for the final text.
                _searchTimer.Stop();
                _searchTimer.Start();
            }
        }

        private static void RecursiveReset(ICollectionView items)
        {
            if (items == null || items.IsEmpty)
                return;
            // Every item must be a TreeViewItem, or the loop's cast throws.
            foreach (TreeViewItem item in items)
            {
                item.Visibility = Visibility.Visible;
                item.IsExpanded = false;
                RecursiveReset(item.Items);
            }
        }

        private static void RecursiveSearch(ICollectionView items, string searchStr)
        {
            if (items == null || items.IsEmpty)
                return;
            foreach (TreeViewItem item in items)
            {
                // Matching is a case-insensitive substring test, so "pump" matches "Main Pump".
                var header = (string) item.Header;
                item.Visibility = header.IndexOf(searchStr, StringComparison.OrdinalIgnoreCase) == -1
                    ? Visibility.Collapsed
                    : Visibility.Visible;
                // Children are filtered after the parent's own test. A visible child then calls
                // SetVisibleParents and re-shows a parent that failed its own match.
                RecursiveSearch(item.Items, searchStr);
                if (item.Visibility == Visibility.Visible)
                    SetVisibleParents(item);
            }
        }

        private static void SetVisibleParents(TreeViewItem item)
        {
            while (true)
            {
                // Stops at the first logical parent that is not a TreeViewItem. ExpandSubtree also
                // expands every descendant of each ancestor.
                if (!(item.Parent is TreeViewItem))
                    return;
                ((TreeViewItem) item.Parent).Visibility = Visibility.Visible;
                ((TreeViewItem) item.Parent).ExpandSubtree();
                item = (TreeViewItem) item.Parent;
            }
        }

        #endregion

        #endregion
    }
}
