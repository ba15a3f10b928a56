/*
 * A WPF control that shows a DrawingModel's items in a list box laid out on a DragCanvas, with
 * zooming, mouse-drag panning and selection syncing. Zoom is stored on the Drawing itself and
 * changed by two commands that Ctrl+wheel triggers. After a zoom changes the scroll extent, the
 * scroll offset is shifted so the content under the pointer stays near the pointer. List box
 * selection changes raise a bubbling SelectionChanged routed event, while SetSelection lets
 * outside code push a selection without that event echoing back. The scroll viewer and canvas are
 * looked up in the visual tree on load, and most handlers assume that lookup has already happened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// Interaction logic for DrawingEditView.xaml
    /// </summary>
    public partial class DrawingEditView : INotifyPropertyChanged
    {
        /// <summary>
        /// Found under the list box on load; the pan and zoom handlers use it without null checks,
        /// so they rely on UserControlLoaded having run.
        /// </summary>
        private ScrollViewer _scrollViewer;
        private DragCanvas _dragCanvas;
        /// <summary>
        /// Last pointer position during a pan, relative to _scrollViewer; null means no pan is in
        /// progress.
        /// </summary>
        private Point? _lastDragPoint;
        /// <summary>
        /// Canvas-relative pointer position taken just before a wheel zoom;
        /// ScrollViewerScrollChanged uses it once and then clears it.
        /// </summary>
        private Point? _lastMousePositionOnTarget;
        public static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble,
                typeof (RoutedEventHandler), typeof (DrawingEditView));
        /// <summary>
        /// True while SetSelection rebuilds the selection, so OnSelectionChanged raises no routed
        /// event for changes that came from outside.
        /// </summary>
        private bool _isUpdatingListBox;

        public Point CurrentMouseLocation { get; private set; }

        public ICommand ZoomOutCommand { get; private set; }
        public ICommand ZoomInCommand { get; private set; }

        
        public event PropertyChangedEventHandler PropertyChanged;
        public event RoutedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        public DrawingEditView()
        {
            // Both commands can always execute; the ZoomLevel setter clamps the result, so 300 +
            // 10 stays 300 and raises no change notice.
            ZoomInCommand = new DelegateCommand(
                () => { ZoomLevel += 10; },
                () => { return true; });
            ZoomOutCommand = new DelegateCommand(
                () => { ZoomLevel -= 10; },
                () => { return true; });

            InitializeComponent();
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // Uses the first ScrollViewer under the list box; indexing throws if none exists.
            _scrollViewer = FenvatiaVisualTreeHelper.FindVisualChildren<ScrollViewer>(DrawingItemsListBox).ToArray()[0];
            _scrollViewer.ScrollChanged += ScrollViewerScrollChanged;
            // DrawingItemsListBox_OnMouseEnter may already have found the canvas, starting its
            // search from the list box instead.
            if (_dragCanvas == null)
            {
                _dragCanvas = FenvatiaVisualTreeHelper.FindVisualChild<DragCanvas>(sender as DependencyObject);
            }
            _dragCanvas.UpdateZOrder();
        }

        void DragCanvasMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!(sender is DragCanvas))
            {
                return;
            }

            //only enable zooming when control is pressed
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                // Without Ctrl the event is left unhandled, so the wheel keeps its normal
                // scrolling.
                return;
            }

            // Taken before the zoom changes layout, so ScrollViewerScrollChanged can compare it
            // with the position after the extent changes.
            _lastMousePositionOnTarget = Mouse.GetPosition(sender as DragCanvas);

            //just scroll one level at a time
            if (e.Delta > 0)
            {
                if (ZoomInCommand.CanExecute(null))
                {
                    ZoomInCommand.Execute(null);
                }
            }
            else if (e.Delta < 0)
            {
                if (ZoomOutCommand.CanExecute(null))
                {
                    ZoomOutCommand.Execute(null);
                }
            }
            // Marking the event handled keeps the wheel from also scrolling; a zero Delta zooms
            // nothing but is still consumed.
            e.Handled = true;
        }

        public ObservableCollection<DrawingItemModel> DrawingItems
        {
            get
            {
                if (Drawing == null || Drawing.Items == null)
                {
                    return null;
                }
                return Drawing.Items;
            }
        }

        /// <summary>
        /// Percent of normal size; 100 is reported while no Drawing is set.
        /// </summary>
        public int ZoomLevel
        {
            get
            {
                if (Drawing == null)
                {
                    return 100;
                }
                return Drawing.ZoomLevel;
            }
            set
            {
                //max zoom is between 20% and 300%, zoom step is +-10
                value = Math.Max(Math.Min(value, 300), 20);
                // After clamping, an unchanged value returns early, so no PropertyChanged fires.
                if (Drawing.ZoomLevel == value)
                {
                    return;
                }
                Drawing.ZoomLevel = value;
                OnPropertyChanged("ZoomLevel");
            }
        }

        /// <summary>
        /// The zoom levels offered in the tool bar: 20 % to 300 % in steps of 10.
        /// </summary>
        public IEnumerable<int> ZoomLevels => Enumerable.Range(2, 29).Select(step => step * 10);

        public static readonly DependencyProperty DrawingProperty =
            DependencyProperty.Register("Drawing", typeof(DrawingModel), typeof(DrawingEditView), 
                new FrameworkPropertyMetadata(DrawingChanged));

        public DrawingModel Drawing
        {
            get => (DrawingModel) GetValue(DrawingProperty);
            set => SetValue(DrawingProperty, value);
        }

        /// <summary>
        /// Any property change on the new drawing is forwarded as PropertyChanged with an empty
        /// name, which WPF treats as all properties changed.
        /// </summary>
        private static void DrawingChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {

            var userControl = (DrawingEditView) source;

            if (e.NewValue != null)
            {
                ((DrawingModel) e.NewValue).PropertyChanged += (sender, e2) =>
                {
                    userControl.OnPropertyChanged("");
                };
            }
            // Raised once for the swap itself, so bindings to DrawingItems and ZoomLevel refresh
            // even when the new value is null.
            userControl.OnPropertyChanged("");
        }

        /// <summary>
        /// Replaces the list box selection with the given items without raising the routed
        /// SelectionChanged event.
        /// </summary>
        public void SetSelection(IEnumerable<DrawingItemModel> selectedItems)
        {
            _isUpdatingListBox = true;
            DrawingItemsListBox.UnselectAll();
            foreach (var item in selectedItems)
            {
                DrawingItemsListBox.SelectedItems.Add(item);
            }
            //if selection was cleared from outside
            if (_dragCanvas != null && DrawingItemsListBox.SelectedItems.Count==0)
            {
                _dragCanvas.UpdateZOrder();
            }
            _isUpdatingListBox = false;
        }

        /// <summary>
        /// Runs for user clicks and for SetSelection; the routed event is suppressed for the
        /// latter, but the z-order is renumbered in both cases.
        /// </summary>
        private void DrawingItemsListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OnSelectionChanged();
            _dragCanvas.UpdateZOrder();
        }

        /// <summary>
        /// A new list on each read; the cast throws if any selected item is not a DrawingItemModel.
        /// </summary>
        public List<DrawingItemModel> SelectedItems => DrawingItemsListBox.SelectedItems.Cast<DrawingItemModel>().ToList();

        private void DragCanvasPreviewDragOver(object sender, DragEventArgs e)
        {
            //update mouse position for position feedback
            CurrentMouseLocation = e.GetPosition((UIElement) sender);
        }

        /// <summary>
        /// Reached only by presses no item has handled; it clears the selection, then starts a pan
        /// if the press lies inside the viewport.
        /// </summary>
        private void DrawingItemsListBoxMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _lastDragPoint = null;

            if (e.Handled)
            {
                return;
            }

            // The selection is cleared before the viewport check, so a press past the viewport
            // still deselects.
            ClearSelectedItems();

            var position = e.GetPosition(_scrollViewer);
            
            // check that drag start is in the drag area
            if (position.X > _scrollViewer.ViewportWidth || position.Y >= _scrollViewer.ViewportHeight)
            {
                return;
            }

            _scrollViewer.Cursor = Cursors.Hand;
            _lastDragPoint = position;
            // Capture keeps move and up events arriving while the pointer leaves the viewport.
            Mouse.Capture(_scrollViewer);
            e.Handled = true;
        }

        private void ClearSelectedItems()
        {
            //deselect all items
            DrawingItemsListBox.SelectedItems.Clear();
            OnSelectionChanged();
        }

        /// <summary>
        /// Preview routing ends the pan on any left-button release, even one a child handles.
        /// </summary>
        void DrawingItemsListBoxPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _lastDragPoint = null;
            _scrollViewer.Cursor = Cursors.Arrow;

            _scrollViewer.ReleaseMouseCapture();
        }

        /// <summary>
        /// Scrolls by the opposite of the pointer delta so content follows the pointer: moving
        /// right 15 px lowers HorizontalOffset by 15.
        /// </summary>
        void DrawingItemsListBoxPreviewMouseMove(object sender, MouseEventArgs e) // custom scrolling by mouse
        {
            if (!_lastDragPoint.HasValue)
            {
                return;
            }

            var position = e.GetPosition(_scrollViewer);

            var dX = (position.X - _lastDragPoint.Value.X);
            var dY = (position.Y - _lastDragPoint.Value.Y);

            // Storing each position makes every move apply only its own increment.
            _lastDragPoint = position;

            _scrollViewer.ScrollToHorizontalOffset(_scrollViewer.HorizontalOffset - dX);
            _scrollViewer.ScrollToVerticalOffset(_scrollViewer.VerticalOffset - dY);
        }

        /// <summary>
        /// Only extent changes matter here; plain scrolling returns at the first check.
        /// </summary>
        private void ScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (Math.Abs(e.ExtentHeightChange - 0.0) <= 0.0001 && Math.Abs(e.ExtentWidthChange - 0.0) <= 0.0001)
            {
                return;
            }

            Point? posNow = null;
            Point? posNew = null;

            if (_lastMousePositionOnTarget.HasValue)
            {
                posNow = _lastMousePositionOnTarget;
                posNew = Mouse.GetPosition(_dragCanvas);
                // Cleared so only the first extent change after a wheel zoom adjusts the offset.
                _lastMousePositionOnTarget = null;
            }                       

            if (!posNow.HasValue)
            {
                return;
            }

            double dX = posNew.Value.X - posNow.Value.X;
            double dY = posNew.Value.Y - posNow.Value.Y;

            // Canvas units are scaled by ZoomLevel/100 into viewer units: at 150 %, a point that
            // moved from 200 to 180 gives dX = -20, so the offset grows by 30.
            var newOffsetX = _scrollViewer.HorizontalOffset - dX * ZoomLevel * 0.01;
            var newOffsetY = _scrollViewer.VerticalOffset - dY * ZoomLevel * 0.01;

            //this a check to prevent exception when initially opening item with a placeholder that resizes the PH
            if (double.IsNaN(newOffsetX) || double.IsNaN(newOffsetY))
            {
                return;
            }

            _scrollViewer.ScrollToHorizontalOffset(newOffsetX);
            _scrollViewer.ScrollToVerticalOffset(newOffsetY);

        }

        private void OnSelectionChanged()
        {
            // Suppressed while SetSelection is running.
            if (_isUpdatingListBox)
            {
                return;
            }
            var args = new RoutedEventArgs(SelectionChangedEvent);
            RaiseEvent(args);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void DrawingItemsListBox_OnMouseEnter(object sender, MouseEventArgs e)
        {
            //update zOrder - moved items should always be on top
            if (_dragCanvas == null)
            {
                _dragCanvas = FenvatiaVisualTreeHelper.FindVisualChild<DragCanvas>(sender as DependencyObject);
            }
            _dragCanvas.UpdateZOrder();
        }

        public void Unload()
        {
            Drawing = null;
            _scrollViewer = null;
            _dragCanvas = null;
            _lastDragPoint = null;
            _lastMousePositionOnTarget = null;
            ZoomOutCommand = null;
            ZoomInCommand = null;
            PropertyChanged = null;
            GC.Collect();
        }
    }
}
