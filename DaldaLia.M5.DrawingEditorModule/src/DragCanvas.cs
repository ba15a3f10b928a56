/*
 * Lets the user drag direct children of a Canvas with the left mouse button by rewriting their
 * Canvas Left, Right, Top or Bottom values, and adorns the element that was pressed. A left press
 * finds the child under the cursor, records which of its offsets are set, captures the mouse and
 * restacks the children so that child is on top. Each mouse move then shifts those offsets by the
 * cursor delta, clamped to the canvas in AllowDragInView mode, and a button release or leaving the
 * canvas ends the drag. Z-order helpers keep area items below other items, and the last adorned
 * element sits in a static field shared by every instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.DrawingEditorModule.ListBoxEx;
// ReSharper disable PossibleNullReferenceException

namespace DaldaLia.M5.DrawingEditorModule
{
    public class DragCanvas : Canvas
    {
        /// <summary>
        /// Cursor position relative to this canvas at the last handled press or move; each move
        /// measures its delta from here and then overwrites it.
        /// </summary>
        private Point _initialCursorLocation;

        /// <summary>
        /// Running offsets of the dragged element, set by ResolveOffset on press and advanced by
        /// every move, so the position builds up without rereading the attached properties; unset
        /// sides hold NaN.
        /// </summary>
        private double _originalLeftOffset;
        private double _originalRightOffset;
        private double _originalTopOffset;
        private double _originalBottomOffset;
        /// <summary>
        /// Flags for the pressed element's offsets that are set (not NaN); only flagged sides are
        /// moved, and None cancels the drag.
        /// </summary>
        private ModificationDirection _modificationDirection;

        /// <summary>
        /// True only from a press that picked a draggable, positioned child until the next button
        /// release or mouse leave; mouse moves are ignored while it is false.
        /// </summary>
        private bool _isDragInProgress;
        private UIElement _draggedElement;
        /// <summary>
        /// Static, so every DragCanvas instance shares it: the element that last got an adorner,
        /// used to find and remove that adorner and by the key handlers.
        /// </summary>
        private static UIElement _lastAdornedObject;

        /// <summary>
        /// Set to AllowDragInView in the constructor, so drags are clamped to the canvas unless the
        /// mode is changed; NoDraggingAllowed makes the DraggedElement setter store nothing.
        /// </summary>
        private DraggingModes _draggingMode;

        public static readonly DependencyProperty CanBeDraggedProperty;

        public DragCanvas()
        {
            _draggingMode = DraggingModes.AllowDragInView;
        }

        static DragCanvas()
        {
            // Registered with a default of true, so every element is draggable unless it is set to
            // false.
            CanBeDraggedProperty = DependencyProperty.RegisterAttached("CanBeDragged", typeof(bool), typeof(DragCanvas), new UIPropertyMetadata(true));
        }

        public DraggingModes DraggingMode
        {
            set { _draggingMode = value; }
            get { return _draggingMode; }
        }

        public static bool GetCanBeDragged(UIElement uiElement)
        {
            // A null element counts as not draggable, which is how the DraggedElement setter
            // clears the drag when it is given null.
            if (uiElement == null)
            {
                return false;
            }

            return (bool)uiElement.GetValue(CanBeDraggedProperty);
        }

        public static void SetCanBeDragged(UIElement uiElement, bool value)
        {
            if (uiElement != null)
            {
                uiElement.SetValue(CanBeDraggedProperty, value);
            }
        }

        /// <summary>
        /// CanBeResized attached property: whether an item may be resized on the canvas (the editor sets it
        /// with CanBeDragged).
        /// </summary>
        public static readonly DependencyProperty CanBeResizedProperty =
            DependencyProperty.RegisterAttached(
                "CanBeResized",
                typeof(bool),
                typeof(DragCanvas),
                new FrameworkPropertyMetadata(false));

        public static bool GetCanBeResized(UIElement element)
        {
            // Defaults to false; the element must not be null because GetValue is called on it
            // directly.
            return Convert.ToBoolean(element.GetValue(CanBeResizedProperty));
        }

        public static void SetCanBeResized(UIElement element, bool value)
        {
            element.SetValue(CanBeResizedProperty, value);
        }

        /// <summary>
        /// True for the six model and view-model types treated as areas; the z-order methods give
        /// children whose content is an area negative z-indexes so they sit under other items.
        /// </summary>
        public bool IsArea(object area)
        {
            return (area is DrawingAlarmAreaModel || area is DrawingAttendanceAreaModel || area is DrawingLinkToDrawingModel || area is InteractiveDrawingAlarmAreaViewModel || area is InteractiveDrawingAttendanceAreaViewModel || area is InteractiveDrawingLinkViewModel);
        }

        public UIElement DraggedElement
        {
            protected set
            {
                // Capture is released from the previous element first, so through this setter at
                // most one element holds the mouse.
                if (_draggedElement != null)
                {
                    _draggedElement.ReleaseMouseCapture();
                }

                // In NoDraggingAllowed nothing is stored or captured, so presses never start a
                // drag.
                if (_draggingMode == DraggingModes.NoDraggingAllowed)
                {
                    _draggedElement = null;
                    return;
                }

                // Only elements whose CanBeDragged is true are kept and capture the mouse, so
                // moves keep arriving after the cursor leaves the element; null or disabled
                // elements clear the field.
                if (GetCanBeDragged(value))
                {
                    _draggedElement = value;
                    _draggedElement.CaptureMouse();
                }
                else
                {
                    _draggedElement = null;
                }
            }
            get
            {
                // Returns null in NoDraggingAllowed. The mouse handlers read the field directly
                // instead.
                if (_draggingMode == DraggingModes.NoDraggingAllowed)
                {
                    return null;
                }

                return _draggedElement;
            }
        }

        /// <summary>
        /// Key press and key release both discard and recreate the polygon adorner on the last
        /// adorned element, but only when that element is a BindablePolygon.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (_lastAdornedObject == null) return;
            if (!(_lastAdornedObject is BindablePolygon)) return;

            RemoveAdorners();
            AddPolygonResizeAdorners();
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (_lastAdornedObject == null) return;
            if (!(_lastAdornedObject is BindablePolygon)) return;

            RemoveAdorners();
            AddPolygonResizeAdorners();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // Reset first, so a press that does not start a new drag leaves no drag running.
            _isDragInProgress = false;

            _initialCursorLocation = e.GetPosition(this);
            // The previous adorner is removed on every left press, even one that hits empty
            // canvas.
            RemoveAdorners();
            InvalidateVisual();

            // The preview event tunnels from outer to inner elements, so with nested DragCanvases
            // the outer one sees the press first. Going on only when the nearest DragCanvas above
            // the hit element is this one leaves the press to the innermost canvas.
            if (FindDragCanvas((e.OriginalSource as DependencyObject)) != this) return;

            // e.Source is walked up to the direct child of this canvas that contains it, or null
            // when there is none.
            DraggedElement = FindDragCanvasChild((e.Source as DependencyObject));

            if (_draggedElement == null)
            {
                return;
            }

            // Canvas.GetLeft and the other getters return NaN for unset sides, so the flags record
            // which sides position the child.
            _modificationDirection = ResolveOffset(GetLeft(_draggedElement), GetRight(_draggedElement), GetTop(_draggedElement), GetBottom(_draggedElement));

            // A child with no offset set cannot be moved this way, so the capture taken by the
            // setter is released.
            if (_modificationDirection == ModificationDirection.None)
            {
                DraggedElement = null;
                return;
            }

            // The adorner goes on the element actually hit, not on the dragged child: a Shape gets
            // polygon point handles and anything else gets a move handle.
            if (e.OriginalSource is Shape)
            {
                _lastAdornedObject = e.OriginalSource as Shape;
                AddPolygonResizeAdorners();
            }
            else
            {
                _lastAdornedObject = e.OriginalSource as UIElement;
                AddMoveAdorner();
            }

            // Restacks all children so the pressed one is above every other item, areas included.
            BringToFront(_draggedElement);
            _isDragInProgress = true;
        }

        /// <summary>
        /// The adorner is created before the layer check, and nothing is shown when the element has
        /// no adorner layer. Existing adorners on the element are cleared first, so repeated
        /// presses do not stack handles.
        /// </summary>
        private void AddMoveAdorner()
        {
            MoveAdorner pointAdorner = new MoveAdorner(_lastAdornedObject);

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(_lastAdornedObject);

            if (adornerLayer == null) return;

            RemoveAdornersOnLayer(adornerLayer);

            adornerLayer.Add(pointAdorner);
        }

        /// <summary>
        /// Same steps as AddMoveAdorner, but with a PolygonModificationsAdorner.
        /// </summary>
        private void AddPolygonResizeAdorners()
        {
            PolygonModificationsAdorner pointAdorner = new PolygonModificationsAdorner(_lastAdornedObject);

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(_lastAdornedObject);

            if (adornerLayer == null) return;

            RemoveAdornersOnLayer(adornerLayer);

            adornerLayer.Add(pointAdorner);
        }

        /// <summary>
        /// Removes every adorner the layer holds for the last adorned element, not only those added
        /// here; GetAdorners returns null when there are none.
        /// </summary>
        private void RemoveAdornersOnLayer(AdornerLayer adornerLayer)
        {
            Adorner[] adorners = adornerLayer.GetAdorners(_lastAdornedObject);

            if (adorners == null) return;

            foreach (Adorner adorner in adorners)
            {
                adornerLayer.Remove(adorner);
            }
        }

        /// <summary>
        /// Does nothing when no element has been adorned yet or when no adorner layer is found
        /// above it.
        /// </summary>
        private void RemoveAdorners()
        {
            if (_lastAdornedObject == null) return;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(_lastAdornedObject);

            if (adornerLayer == null) return;
            
            RemoveAdornersOnLayer(adornerLayer);
        }

        /// <summary>
        /// Walks up from current, never testing current itself, using the visual parent for Visuals
        /// and the logical parent otherwise. Returns the first ancestor of type T, or null at the
        /// root; unlike FindDragCanvasChild, a Visual3D takes the logical branch.
        /// </summary>
        public static T GetParentOfType<T>(DependencyObject current) where T : DependencyObject
        {
            DependencyObject parent = current;

            do
            {
                if (parent is Visual)
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
                else
                {
                    // this works for the templated items that might not live in the visual tree
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                T matchingParent = parent as T;
                if (matchingParent != null)
                {
                    return matchingParent;
                }
            }
            while (parent != null);

            return null;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            if (_draggedElement == null || !_isDragInProgress)
            {
                return;
            }

            // Marked handled so elements under the cursor do not also react to moves during a
            // drag.
            e.Handled = true;

            Point cursorLocation = e.GetPosition(this);

            double baseCanvasWidth = ActualWidth;
            double baseCanvasHeight = ActualHeight;

            // An axis with no flagged side keeps NaN; that value is never written because the
            // write steps check the same flags.
            double horizontalOffset = double.NaN;
            double verticalOffset = double.NaN;
            Size renderSize = _draggedElement.RenderSize;

            if (_modificationDirection.HasFlag(ModificationDirection.Left))
            {
                // Left follows the cursor: a stored 50 with the cursor going from x 100 to 130
                // gives 80. AllowDragInView clamps the result to 0 through ActualWidth minus the
                // element's width, so on a 400-wide canvas a 100-wide element at 320 becomes 300.
                horizontalOffset = _originalLeftOffset + (cursorLocation.X - _initialCursorLocation.X);

                if (_draggingMode == DraggingModes.AllowDragInView)
                {
                    if (horizontalOffset < 0)
                    {
                        horizontalOffset = 0;
                    }
                    else if (horizontalOffset + renderSize.Width > ActualWidth)
                    {
                        horizontalOffset = ActualWidth - renderSize.Width;
                    }
                }
                
                // The clamped value is stored, so the next delta is added to where the element
                // actually is, not to where the cursor alone would have put it.
                _originalLeftOffset = horizontalOffset;
                _originalRightOffset = baseCanvasWidth + renderSize.Width - _originalLeftOffset;
            }
            else if (_modificationDirection.HasFlag(ModificationDirection.Right))
            {
                // Right is measured from the right edge, so it shrinks as the cursor moves right:
                // a stored 50 with a delta of +30 gives 20, then the same clamp as for Left
                // applies.
                horizontalOffset = _originalRightOffset - (cursorLocation.X - _initialCursorLocation.X);

                if (_draggingMode == DraggingModes.AllowDragInView)
                {
                    if (horizontalOffset < 0)
                    {
                        horizontalOffset = 0;
                    }
                    else if (horizontalOffset + renderSize.Width > ActualWidth)
                    {
                        horizontalOffset = ActualWidth - renderSize.Width;
                    }
                }
                
                _originalRightOffset = horizontalOffset;
                _originalLeftOffset = baseCanvasWidth + renderSize.Width - _originalRightOffset;
            }

            if (_modificationDirection.HasFlag(ModificationDirection.Top))
            {
                // The vertical axis mirrors the horizontal one: Top adds the Y delta, Bottom
                // subtracts it, and both are clamped to 0 through ActualHeight minus the height in
                // AllowDragInView.
                verticalOffset = _originalTopOffset + (cursorLocation.Y - _initialCursorLocation.Y);
                if (_draggingMode == DraggingModes.AllowDragInView)
                {
                    if (verticalOffset < 0)
                    {
                        verticalOffset = 0;
                    }
                    else if (verticalOffset + renderSize.Height > ActualHeight)
                    {
                        verticalOffset = ActualHeight - renderSize.Height;
                    }
                }
                
                _originalTopOffset = verticalOffset;
                _originalBottomOffset = baseCanvasHeight + renderSize.Height - _originalTopOffset;
            }
            else if (_modificationDirection.HasFlag(ModificationDirection.Bottom))
            {
                verticalOffset = _originalBottomOffset - (cursorLocation.Y - _initialCursorLocation.Y);
                if (_draggingMode == DraggingModes.AllowDragInView)
                {
                    if (verticalOffset < 0)
                    {
                        verticalOffset = 0;
                    }
                    else if (verticalOffset + renderSize.Height > ActualHeight)
                    {
                        verticalOffset = ActualHeight - renderSize.Height;
                    }
                }
                
                _originalBottomOffset = verticalOffset;
                _originalTopOffset = baseCanvasHeight + renderSize.Height - _originalBottomOffset;
            }

            // The stored offsets already include this move's delta, so resetting the reference
            // point keeps the next delta incremental; without it each move would be counted again.
            _initialCursorLocation = cursorLocation;
            
            // Only one horizontal and one vertical offset is written; Left wins over Right and Top
            // over Bottom when both are set. SetCurrentValue keeps the item's position binding, so
            // the new offset reaches the drawing item.
            if (_modificationDirection.HasFlag(ModificationDirection.Left))
            {
                _draggedElement.SetCurrentValue(LeftProperty, horizontalOffset);
            }
            else if (_modificationDirection.HasFlag(ModificationDirection.Right))
            {
                _draggedElement.SetCurrentValue(RightProperty, horizontalOffset);
            }

            if (_modificationDirection.HasFlag(ModificationDirection.Top))
            {
                _draggedElement.SetCurrentValue(TopProperty, verticalOffset);
            }
            else if (_modificationDirection.HasFlag(ModificationDirection.Bottom))
            {
                _draggedElement.SetCurrentValue(BottomProperty, verticalOffset);
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // Any button release ends the drag, not only the left one, and the setter releases
            // mouse capture; the adorner stays until the next press.
            base.OnPreviewMouseUp(e);

            _isDragInProgress = false;
            DraggedElement = null;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving the canvas also ends the drag and releases capture.
            base.OnMouseLeave(e);

            _isDragInProgress = false;
            DraggedElement = null;
        }

        /// <summary>Brings the element to the front by modifying its zOrder (zIndex)</summary>
        /// <param name="element">The element which zOrder we wish to modify</param>
        public void BringToFront(UIElement element)
        {
            // Bring to front
            UpdateZOrder(element, true);
        }

        /// <summary>Moves back the element by modifying its zOrder (zIndex)</summary>
        /// <param name="element">The element which zOrder we wish to modify</param>
        public void SendToBack(UIElement element)
        {
            UpdateZOrder(element, false);
        }

        /// <summary>
        /// Every child must be a ListBoxExItem, because the cast throws otherwise. Areas all get
        /// −100000 and everything else gets 100000, so every area is behind every other item;
        /// within each group WPF draws equal z-indexes in child order.
        /// </summary>
        public void UpdateZOrder()
        {
            foreach (UIElement element in Children)
            {
                // We cannot refer to child.Content since it doesn't exsist on MouseLeftButtonDown on Image
                object content = ((ListBoxExItem)element).Content;

                if (IsArea(content))
                {
                    SetZIndex(element, -100000);
                }
                else
                {
                    SetZIndex(element, 100000);
                }
            }
        }

        /// <summary>
        /// The target gets ±100000, and each other child gets its position among the non-target
        /// children plus one (2, 3, …), negated for areas. Bringing C to front in [A area, B, C, D]
        /// gives A −2, B 3, C 100000, D 4; sending C back only changes C to −100000. Every child
        /// must be a ListBoxExItem.
        /// </summary>
        private void UpdateZOrder(UIElement element, bool bringToFront)
        {
            int orderedZ = 1;
            // Determine children zOrders and find element to modify
            foreach (UIElement child in Children)
            {
                // If this is the target element
                if (Equals(child, element))
                {
                    // Modify zOrder
                    int z = bringToFront ? 100000 : -100000;
                    SetZIndex(element, z);
                }
                else
                {
                    orderedZ++;
                    int direction = 1;

                    // We cannot refer to child.Content since it doesn't exsist on MouseLeftButtonDown on Image
                    object content = ((ListBoxExItem)child).Content;

                    if (IsArea(content))
                    {
                        direction = -1;
                    }
                    
                    SetZIndex(child, direction * orderedZ);
                }
            }
        }

        /// <summary>
        /// Stores the starting offsets and returns a flag for each non-NaN side, e.g. Left 10, Top
        /// 20 and the rest unset gives Left | Top.
        /// </summary>
        private ModificationDirection ResolveOffset(double left, double right, double top, double bottom)
        {
            _originalLeftOffset = left;
            _originalRightOffset = right;
            _originalTopOffset = top;
            _originalBottomOffset = bottom;

            ModificationDirection direction = ModificationDirection.None;

            if (!double.IsNaN(_originalLeftOffset))
            {
                direction = direction | ModificationDirection.Left;
            }

            if (!double.IsNaN(_originalRightOffset))
            {
                direction = direction | ModificationDirection.Right;
            }

            if (!double.IsNaN(_originalTopOffset))
            {
                direction = direction | ModificationDirection.Top;
            }

            if (!double.IsNaN(_originalBottomOffset))
            {
                direction = direction | ModificationDirection.Bottom;
            }

            return direction;
        }

        /// <summary>
        /// Walks up from dependencyObject until it reaches an element that is itself in Children,
        /// following the visual parent for 2D and 3D visuals and the logical parent otherwise.
        /// Returns that child, or null when the chain ends first.
        /// </summary>
        public UIElement FindDragCanvasChild(DependencyObject dependencyObject)
        {
            while (dependencyObject != null)
            {
                UIElement element = dependencyObject as UIElement;
                if (element != null && Children.Contains(element))
                {
                    break;
                }

                if (dependencyObject is Visual || dependencyObject is System.Windows.Media.Media3D.Visual3D)
                {
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                }
                else
                {
                    dependencyObject = LogicalTreeHelper.GetParent(dependencyObject);
                }
            }

            return dependencyObject as UIElement;
        }

        /// <summary>
        /// Recursive walk up with the same parent rules; returns the nearest DragCanvas, which is
        /// childObject itself when it is one, or null at the root.
        /// </summary>
        private static DragCanvas FindDragCanvas(DependencyObject childObject)
        {
            if (childObject == null)
            {
                return null;
            }

            DragCanvas parentItem = childObject as DragCanvas;

            if (parentItem != null)
            {
                return parentItem;
            }

            if (childObject is Visual || childObject is System.Windows.Media.Media3D.Visual3D)
            {
                return FindDragCanvas(VisualTreeHelper.GetParent(childObject));
            }

            return FindDragCanvas(LogicalTreeHelper.GetParent(childObject));
        }
    }
}
