/*
 * Adds thumb handles for editing a BindablePolygon's vertices. When the handles are built without
 * Shift held, each vertex gets a drag handle and an insertion handle at the midpoint of the edge
 * to its previous vertex; with Shift held, each vertex gets a delete handle instead. Each thumb's
 * Tag holds its vertex index, so every change in the point count is followed by
 * RecreateAllAdorners, which rebuilds all thumbs and their Tags. Dragging moves a vertex and snaps
 * it to a neighbour's coordinate, and releasing it near a neighbour removes it, but a removal is
 * refused while 3 or fewer points remain. ArrangeOverride places the thumbs from the current
 * points.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Documents;
using System.Collections;
using System.Windows.Input;
using System.Windows.Controls;

namespace DaldaLia.M5.DrawingEditorModule
{
    public class PolygonModificationsAdorner : Adorner
    {
        /// <summary>
        /// Holds every thumb as a visual child of this adorner; the three lists hold the same
        /// thumbs by kind, with list position equal to vertex index.
        /// </summary>
        private readonly VisualCollection _visualChildren;
        private BindablePolygon _polygon;
        /// <summary>
        /// Working copy of one vertex; Point is a struct, so a changed copy only takes effect when
        /// it is written back into Points.
        /// </summary>
        private Point _point = new Point();
        private readonly ArrayList _resizeAdorners = new ArrayList();
        private readonly ArrayList _insertionAdorners = new ArrayList();
        private readonly ArrayList _deleteAdorners = new ArrayList();

        public PolygonModificationsAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);
            // The cast throws if the adorned element is not a BindablePolygon, and Points must
            // already be non-null because the rebuild reads its Count.
            _polygon = (BindablePolygon)adornedElement;
            RecreateAllAdorners();
        }

        private void RecreateAllAdorners()
        {
            // Monitor locks are re-entrant, so handlers that already hold this lock can call this
            // method without blocking.
            lock (_polygon)
            {
                this._visualChildren.Clear();
                this._resizeAdorners.Clear();
                this._insertionAdorners.Clear();
                this._deleteAdorners.Clear();

                for (var i = 0; i < this._polygon.Points.Count; i++)
                {
                    // Shift is read only here, so the kind of handle stays fixed until the next
                    // rebuild. For example, 4 points without Shift give 8 children: 4 drag thumbs
                    // and 4 insertion thumbs.
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        var deleteAdorner = this.CreateDeletePointAdorner(i);
                        this._visualChildren.Add(deleteAdorner);
                        this._deleteAdorners.Add(deleteAdorner);
                    }
                    else
                    {
                        var resizeAdorner = this.CreateResizeAdorner(i, Cursors.SizeAll);
                        this._visualChildren.Add(resizeAdorner);
                        this._resizeAdorners.Add(resizeAdorner);

                        var insertAdorner = this.CreateInsertionAdorner(i);
                        this._visualChildren.Add(insertAdorner);
                        this._insertionAdorners.Add(insertAdorner);
                    }
                }
                this.InvalidateVisual();
            }
        }

        private void ResizeAdornerPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lock (_polygon)
            {
                Thumb adorner = (Thumb)sender;
                var index = (int)adorner.Tag;
                adorner.ReleaseMouseCapture();
                // Removal needs more than 3 points, so at least a triangle always remains; with 4
                // points, one can still be removed, leaving 3.
                if (this._polygon.Points.Count <= 3)
                {
                    return;
                }

                // The released vertex is removed when it lies within 10 units on both axes of its
                // previous or next neighbour, so a vertex dragged onto a neighbour merges with it.
                if (this.IsResizeAdornerOverlappedWithPoint(index, this.GetPreviousPolygonPoint(index))
                    || this.IsResizeAdornerOverlappedWithPoint(index, this.GetNextPolygonPoint(index)))
                {
                    if (this._polygon.Points.Count <= 3)
                    {
                        return;
                    }

                    this._polygon.Points.RemoveAt(index);
                    this.RecreateAllAdorners();
                }
            }
        }

        private void InsertionAdornerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            lock (_polygon)
            {
                var thumb = (Thumb)sender;
                var index = (int)thumb.Tag;
                var newPoint = this.CalculateInsertionAdornerPosition(index);
                // Inserting at the thumb's index puts the new point between the previous vertex
                // and this one; with A, B, C and Tag 1, the new point goes to index 1 and B moves
                // to index 2. The value used is the one computed for the insertion thumb's
                // position.
                this._polygon.Points.Insert(index, newPoint);
                this.RecreateAllAdorners();
            }
            // Marking the preview press as handled keeps the thumb from starting its own drag on
            // this press.
            e.Handled = true;
        }

        /// <summary>
        /// As in the other paths, the thumbs are rebuilt here, so remaining delete thumbs get
        /// current Tags.
        /// </summary>
        private void DeletionAdornerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            lock (_polygon)
            {
                Thumb adorner = (Thumb)sender;

                if (this._polygon.Points.Count <= 3)
                {
                    return;
                }

                this._polygon.Points.RemoveAt((int)adorner.Tag);
                this.RecreateAllAdorners();
            }
        }

        /// <summary>
        /// The test is a square, not a circle: (100,100) against (108,95) counts as overlapping,
        /// because 8 and 5 are each below 10.
        /// </summary>
        private bool IsResizeAdornerOverlappedWithPoint(int index, Point secondPoint)
        {
            var firstPoint = this._polygon.Points[index];
            var xResult = Math.Abs(firstPoint.X - secondPoint.X) < 10;
            var yResult = Math.Abs(firstPoint.Y - secondPoint.Y) < 10;

            return xResult && yResult;
        }

        private void ResizeAdornerDragDelta(object sender, DragDeltaEventArgs e)
        {
            lock (_polygon)
            {
                FrameworkElement element = this.AdornedElement as FrameworkElement;
                // The adorned element is read again so that the null check applies to the current
                // element.
                this._polygon = (BindablePolygon)element;
                if (this._polygon == null)
                {
                    return;
                }

                var thumb = (Thumb)sender;
                var index = (int)thumb.Tag;

                this._point = this._polygon.Points[index];
                Point nextPoint = GetNextPolygonPoint(index);
                Point previousPoint = GetPreviousPolygonPoint(index);

                // Each axis snaps on its own when the proposed coordinate lies within 3 units of
                // either neighbour's. The choice between the two neighbours compares the vertex's
                // coordinate before this delta: with previous X 50, next X 200 and current X 45, a
                // change of 3 proposes 48 and the vertex snaps to 50.
                if (CanSnap(_point.X + e.HorizontalChange, previousPoint.X, nextPoint.X))
                {
                    if (IsNearerToPrevious(previousPoint.X, this._point.X, nextPoint.X))
                    {
                        this._point.X = previousPoint.X;
                    }
                    else
                    {
                        this._point.X = nextPoint.X;
                    }
                }
                else
                {
                    // Without a snap, the drag change is simply added to the current coordinate.
                    this._point.X += e.HorizontalChange;
                }

                if (CanSnap(_point.Y + e.VerticalChange, previousPoint.Y, nextPoint.Y))
                {
                    if (IsNearerToPrevious(previousPoint.Y, this._point.Y, nextPoint.Y))
                    {
                        this._point.Y = previousPoint.Y;
                    }
                    else
                    {
                        this._point.Y = nextPoint.Y;
                    }
                }
                else
                {
                    this._point.Y += e.VerticalChange;
                }

                // Assigning through the indexer raises the collection's change event, which
                // redraws the polygon; InvalidateArrange then moves the thumbs to the new
                // position.
                this._polygon.Points[index] = this._point;
                base.InvalidateArrange();
            }
        }

        private static bool CanSnap(double value, double previousValue, double nextValue)
        {
            return Math.Abs(previousValue - value) < 3 || Math.Abs(nextValue - value) < 3;
        }

        private static bool IsNearerToPrevious(double previousValue, double value, double nextValue)
        {
            // The comparison is strict, so a tie picks the next neighbour.
            return Math.Abs(previousValue - value) < Math.Abs(nextValue - value);
        }

        private Thumb CreateResizeAdorner(int index, Cursor customizedCursor)
        {
            var resizeAdorner = new Thumb();
            // The 10-unit size matches the 5-unit offset in ArrangeOverride, which centres the
            // drag thumb on its vertex.
            resizeAdorner.Height = resizeAdorner.Width = 10;
            resizeAdorner.Cursor = customizedCursor;
            resizeAdorner.SetResourceReference(FrameworkElement.StyleProperty, "ThumbStyle");

            resizeAdorner.Tag = index;
            resizeAdorner.DragDelta += this.ResizeAdornerDragDelta;
            resizeAdorner.PreviewMouseLeftButtonUp += this.ResizeAdornerPreviewMouseLeftButtonUp;
            // Capturing the mouse on press means this thumb still receives the button release when
            // the cursor leaves it, and the release handler then frees the capture.
            resizeAdorner.PreviewMouseLeftButtonDown += ResizeAdornerPreviewMouseLeftButtonDown;
            return resizeAdorner;
        }

        private static void ResizeAdornerPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var adorner = (Thumb)sender;
            adorner.CaptureMouse();
        }

        private Thumb CreateInsertionAdorner(int index)
        {
            var insertionAdorner = new Thumb();
            // Insertion thumbs are 15 units wide, with their top-left corner at the edge midpoint
            // minus 5.
            insertionAdorner.Height = insertionAdorner.Width = 15;
            insertionAdorner.SetResourceReference(FrameworkElement.StyleProperty, "AddPointStyle");

            insertionAdorner.Tag = index;
            insertionAdorner.PreviewMouseLeftButtonDown += this.InsertionAdornerMouseLeftButtonDown;
            return insertionAdorner;
        }

        private Thumb CreateDeletePointAdorner(int index)
        {
            var deleteAdorner = new Thumb();
            deleteAdorner.Height = deleteAdorner.Width = 15;
            deleteAdorner.SetResourceReference(FrameworkElement.StyleProperty, "DeletePointStyle");

            deleteAdorner.Tag = index;
            deleteAdorner.PreviewMouseLeftButtonDown += this.DeletionAdornerMouseLeftButtonDown;
            return deleteAdorner;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            lock (_polygon)
            {
                FrameworkElement element = this.AdornedElement as FrameworkElement;
                this._polygon = (BindablePolygon)element;
                if (this._polygon == null)
                {
                    return default(Size);
                }

                // The list that matches the current mode holds one thumb per vertex, so index i
                // addresses both the point and its thumb; empty lists are skipped. Returning a
                // default size covers an adorned element that is not a polygon.
                for (var i = 0; i < this._polygon.Points.Count; i++)
                {
                    this._point = this._polygon.Points[i];
                    if (this._resizeAdorners.Count > 0)
                    {
                        var resizeAdorner = (Thumb)this._resizeAdorners[i];
                        resizeAdorner.Arrange(new Rect(_point.X - 5, _point.Y - 5, resizeAdorner.Width, resizeAdorner.Height));
                    }
                    if (this._insertionAdorners.Count > 0)
                    {
                        var insertionAdorner = (Thumb)this._insertionAdorners[i];
                        var position = this.CalculateInsertionAdornerPosition(i);
                        insertionAdorner.Arrange(new Rect(position.X, position.Y, insertionAdorner.Width, insertionAdorner.Height));
                    }
                    if (this._deleteAdorners.Count > 0)
                    {
                        var deleteAdorner = (Thumb)this._deleteAdorners[i];
                        deleteAdorner.Arrange(new Rect(_point.X - 5, _point.Y - 5, deleteAdorner.Width, deleteAdorner.Height));
                    }
                }
                return finalSize;
            }
        }

        private Point GetPreviousPolygonPoint(int currentIndex)
        {
            // Index 0 wraps to the last point, so with 4 points, the previous point of 0 is the
            // point at index 3.
            if (currentIndex <= 0)
            {
                return this._polygon.Points[this._polygon.Points.Count - 1];
            }

            return this._polygon.Points[currentIndex - 1];
        }

        private Point GetNextPolygonPoint(int currentIndex)
        {
            // The last index wraps to 0, closing the ring the same way the polygon figure is
            // closed.
            if (currentIndex == this._polygon.Points.Count - 1)
            {
                return this._polygon.Points[0];
            }

            return this._polygon.Points[currentIndex + 1];
        }

        private Point CalculateInsertionAdornerPosition(int currentIndex)
        {
            var point = this._polygon.Points[currentIndex];
            Point previousPoint = this.GetPreviousPolygonPoint(currentIndex);
            // The midpoint of the edge to the previous vertex, shifted up and left by 5 and
            // truncated to whole units: for (100,40) with previous (60,20), the result is (75,25).
            return new Point((int)(point.X - (point.X - previousPoint.X) / 2 - 5),
                (int)(point.Y - (point.Y - previousPoint.Y) / 2 - 5));
        }

        /// <summary>
        /// WPF walks the visual tree through this method and VisualChildrenCount, so the thumbs are
        /// drawn and get input only because they are exposed here.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return this._visualChildren[index];
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return this._visualChildren.Count;
            }
        }
    }
}
