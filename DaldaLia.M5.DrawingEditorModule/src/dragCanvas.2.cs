using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.DrawingEditorModule
{
    [TemplatePart(Name = "PART_ConstrainingCanvas", Type = typeof(Canvas))]
    public class DragCanvas : Canvas
    {

        #region Data

        /// <summary>
        /// After UpdateZOrder this equals the number of children.
        /// </summary>
        private int _zIndex; //next avavilable z index

        #endregion // Data

        #region Public Interface

        #region CanBeDragged

        /// <summary>
        /// CanBeDragged Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty CanBeDraggedProperty =
            DependencyProperty.RegisterAttached(
                "CanBeDragged",
                typeof(bool),
                typeof(DragCanvas),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets the value of the CanBeDragged property for the UIElement.
        /// </summary>
        /// <param name="element">The UIElement from which to
        /// read the property value.</param>
        /// <returns>The value of the CanBeDragged property.</returns>
        public static bool GetCanBeDragged(UIElement element)
        {
            return Convert.ToBoolean(element.GetValue(CanBeDraggedProperty));
        }

        /// <summary>
        /// Sets the value of the CanBeDragged property for the UIElement.
        /// </summary>
        /// <param name="element">The UIElement to which to write
        /// the property value.</param>
        /// <param name="value">The value of the CanBeDragged property.</param>
        public static void SetCanBeDragged(UIElement element, bool value)
        {
            element.SetValue(CanBeDraggedProperty, value);
        }

        #endregion // CanBeDragged

        #region CanBeResized

        /// <summary>
        /// CanBeResized Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty CanBeResizedProperty =
            DependencyProperty.RegisterAttached(
                "CanBeResized",
                typeof(bool),
                typeof(DragCanvas),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets the value of the CanBeResized property for the UIElement.
        /// </summary>
        /// <param name="element">The UIElement from which to
        /// read the property value.</param>
        /// <returns>The value of the CanBeResized property.</returns>
        public static bool GetCanBeResized(UIElement element)
        {
            return Convert.ToBoolean(element.GetValue(CanBeResizedProperty));
        }

        /// <summary>
        /// Sets the value of the CanBeResized property for the UIElement.
        /// </summary>
        /// <param name="element">The UIElement to which to write
        /// the property value.</param>
        /// <param name="value">The value of the CanBeResized property.</param>
        public static void SetCanBeResized(UIElement element, bool value)
        {
            element.SetValue(CanBeResizedProperty, value);
        }

        #endregion // CanBeResized

        #region ZIndex

        /// <summary>
        /// ZIndex Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty ZIndexProperty =
            DependencyProperty.RegisterAttached(
                "ZIndex",
                typeof(int),
                typeof(DragCanvas),
                new FrameworkPropertyMetadata((int)0,
                    new PropertyChangedCallback(OnZIndexChanged)));

        /// <summary>
        /// Gets the value of the ZIndex property for the UIElement.
        /// </summary>
        /// <param name="element">The UIElement from which to read
        /// the property value.</param>
        /// <returns>The value of the ZIndex property.</returns>
        public static int GetZIndex(DependencyObject element)
        {
            // Reads the DragCanvas attached value, not Panel.ZIndex. It stays 0 until UpdateZOrder
            // or SetZIndex writes it.
            return Convert.ToInt32(element.GetValue(ZIndexProperty));
        }

        /// <summary>
        /// Sets the value of the ZIndex property for the UIElement.
        /// </summary>
        /// <param name="element">The UIElement to which to write
        /// the property value.</param>
        /// <param name="value">The value of the ZIndex property.</param>
        public static void SetZIndex(DependencyObject element, int value)
        {
            element.SetValue(ZIndexProperty, value);
        }

        #endregion // ZIndex

        #region UpdateZOrder

        /// <summary>
        /// Renumbers the z-order of all items in the drag canvas.
        /// </summary>
        public void UpdateZOrder()
        {
            _zIndex = 0;
            // Children are sorted by their DragCanvas.ZIndex, lowest first, then renumbered from
            // 0. Values 2, 4, 7 become 0, 1, 2, so the stacking order stays and the gaps close.
            // OrderBy is stable, so ties keep Children order.
            foreach (UIElement item in from UIElement item in Children let curz = GetZIndex(item) orderby curz select item)
            {
                SetZIndex(item, _zIndex);
                ++_zIndex;
            }
        }

        #endregion // UpdateZOrder

        #endregion // Public Interface

        #region Event Listeners

        #region OnZIndexChanged
        /// <summary>
        /// Mirrors DragCanvas.ZIndex into Panel.ZIndex, which decides drawing order. Writing the
        /// value a property already holds does not fire this, so an item renumbered from 0 to 0
        /// keeps its style's Panel.ZIndex.
        /// </summary>
        static void OnZIndexChanged(DependencyObject d,
                                    DependencyPropertyChangedEventArgs e)
        {
            UIElement el = d as UIElement;
            if (el != null)
            {
                int z = (int)e.NewValue;

                // This sets a local value, so from then on it overrides the item style's
                // Panel.ZIndex binding to Index.
                Panel.SetZIndex(el, z);
            }
        }
        #endregion

        #endregion // Event Listeners
    }
}
