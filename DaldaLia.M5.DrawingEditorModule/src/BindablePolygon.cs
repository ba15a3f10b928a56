/*
 * Draws a WPF shape whose outline is a closed, filled polygon through the points of an observable
 * collection bound to Points. Replacing the whole collection triggers measure and render through
 * the property metadata, and the change callback moves a CollectionChanged subscription from the
 * old collection to the new one. Edits inside the collection, such as an add, remove or item
 * replacement, then reach ForceGuiRefresh and redraw the shape. DefiningGeometry rebuilds the
 * outline from the current points each time it is read.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Shapes;
using System.Linq;

namespace DaldaLia.M5.DrawingEditorModule
{
    public class BindablePolygon : Shape
    {
        /// <summary>
        /// Two-way binding by default lets an editor write a new collection back to its source, and
        /// the callback keeps the collection subscription in step with the current value.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register("Points", typeof(ObservableCollection<Point>), typeof(BindablePolygon),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure
                    | FrameworkPropertyMetadataOptions.AffectsParentMeasure
                    | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(BindingToPointsPropertyChanged)));

        #region Constructor (s)

        public BindablePolygon()
        {
        }

        #endregion Constructor (s)

        #region Public Members

        public ObservableCollection<Point> Points
        {
            get { return (ObservableCollection<Point>)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        #endregion Public Members

        #region Protected Members
        protected override Geometry DefiningGeometry
        {
            get
            {
                var streamGeometry = new StreamGeometry();

                using (StreamGeometryContext context = streamGeometry.Open())
                {
                    // A null or empty collection yields an empty geometry, so the shape draws
                    // nothing.
                    if (Points != null && Points.Count > 0)
                    {
                        context.BeginFigure(Points.First(), true, true);
                        // The whole collection is passed, so the first point is drawn to again as
                        // a zero-length segment, and the closed flag on the figure adds the edge
                        // back to the start.
                        context.PolyLineTo(Points, true, true);
                    }
                }

                streamGeometry.FillRule = FillRule.Nonzero;
                // Freezing makes the geometry read-only, and a new one is built on every read.
                streamGeometry.Freeze();
                return streamGeometry;
            }
        }

        #endregion Protected Members

        #region Private Members

        private static void BindingToPointsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var polygon = source as BindablePolygon;
            if (polygon == null)
            {
                return;
            }

            // Unsubscribing from the old collection stops it from refreshing this shape after it
            // has been replaced.
            var oldCollection = e.OldValue as ObservableCollection<Point>;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= polygon.ForceGuiRefresh;
            }
            var newCollection = e.NewValue as ObservableCollection<Point>;
            if (newCollection != null)
            {
                newCollection.CollectionChanged += polygon.ForceGuiRefresh;
            }
        }

        /// <summary>
        /// The second parameter is typed as object so this method can serve as a collection-changed
        /// handler; it asks WPF to arrange and render the shape again.
        /// </summary>
        public void ForceGuiRefresh(object sender, object e)
        {
            this.InvalidateVisual();
        }

        #endregion Private Members
    }
}
