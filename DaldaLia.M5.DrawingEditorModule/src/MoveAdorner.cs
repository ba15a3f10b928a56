/*
 * Adorner that shows one 14 by 14 Thumb, styled through the MovePointStyle resource, just above
 * the adorned element's top-left corner. The thumb lives in a VisualCollection that GetVisualChild
 * and VisualChildrenCount report, which is how WPF finds and renders it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using DaldaLia.M5.DrawingEditorModule.ListBoxEx;
// ReSharper disable PossibleNullReferenceException

namespace DaldaLia.M5.DrawingEditorModule
{
    public class MoveAdorner : Adorner
    {
        private readonly VisualCollection _visualChildren;
        private readonly UIElement _adornedElement;
        private Thumb _moveAdorner;

        public MoveAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);
            _adornedElement = adornedElement;
            RecreateAllAdorners();
        }
        
        private void RecreateAllAdorners()
        {
            // Locks on the adorned element, as ArrangeOverride does, so rebuilding and arranging
            // the thumb never interleave.
            lock (_adornedElement)
            {
                _visualChildren.Clear();
                _moveAdorner = null;

                _moveAdorner = CreateMoveAdorner();
                _visualChildren.Add(_moveAdorner);

                InvalidateVisual();
            }
        }

        private static Thumb CreateMoveAdorner()
        {
            Thumb moveAdorner = new Thumb() { Height = 14, Width = 14 };

            // A resource reference is resolved dynamically, so the style is picked up or replaced
            // whenever the resource is found in scope.
            moveAdorner.SetResourceReference(FrameworkElement.StyleProperty, "MovePointStyle");

            return moveAdorner;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            lock (_adornedElement)
            {
                UIElement adornedElement = AdornedElement;

                if (_moveAdorner == null || adornedElement == null)
                {
                    // Returns an empty size when there is no thumb or no adorned element to place
                    // it against.
                    return default(Size);
                }

                // Fixed placement at 5 to the right of and 10 above the element's top-left corner,
                // so the handle sits partly outside the element.
                _moveAdorner.Arrange(new Rect(5, -10, _moveAdorner.Width, _moveAdorner.Height));

                return finalSize;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }
    }
}
