/*
 * Hooks drag and drop onto WPF elements through two attached properties. Setting DragSource hooks
 * the element's preview mouse events, and setting DropTarget hooks its DragOver and Drop events
 * and turns AllowDrop on. A left press stores the press point in the private StartPoint property.
 * Once a move with the button held passes the system drag distance, the point is cleared, and the
 * drag source is asked for effects and data for the element's DataContext before DoDragDrop runs.
 * On the receiving element the dragged object is read back from the first data format, and the
 * drop target decides the effect and receives the drop.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace DaldaLia.M5.Resources.Behaviors.DragDropBehavior
{
    /// <summary>
    /// Attached DragSource: a drag with the left mouse button out of the element starts a drag and drop of what the
    /// drag source gives for the element's DataContext.
    /// </summary>
    public static class DragDropBehavior
    {
        public static readonly DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached(
            "DragSource", typeof(IDragSource), typeof(DragDropBehavior), new PropertyMetadata(null, OnDragSourceChanged));

        /// <summary>
        /// Holds the press point for each element. Null means no press is pending, so a move with
        /// no recorded press, or after a drag has already started, does nothing.
        /// </summary>
        private static readonly DependencyProperty StartPointProperty = DependencyProperty.RegisterAttached(
            "StartPoint", typeof(Point?), typeof(DragDropBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached(
            "DropTarget", typeof(IDropTarget), typeof(DragDropBehavior), new PropertyMetadata(null, OnDropTargetChanged));

        public static IDropTarget GetDropTarget(DependencyObject element)
        {
            return (IDropTarget)element.GetValue(DropTargetProperty);
        }

        public static void SetDropTarget(DependencyObject element, IDropTarget value)
        {
            element.SetValue(DropTargetProperty, value);
        }

        private static void OnDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            // Unhooking first keeps a change from one target to another from subscribing the
            // handlers twice. A null value leaves them unhooked and turns drop off.
            element.DragOver -= ElementDragOver;
            element.Drop -= ElementDrop;
            element.AllowDrop = e.NewValue != null;
            if (e.NewValue == null) return;
            element.DragOver += ElementDragOver;
            element.Drop += ElementDrop;
        }

        /// <summary>
        /// The dragged object as DragSource hands it to DoDragDrop (stored under its type's name).
        /// </summary>
        private static object GetDraggedObject(IDataObject data)
        {
            var formats = data.GetFormats();
            return formats.Length > 0 ? data.GetData(formats[0]) : null;
        }

        private static void ElementDragOver(object sender, DragEventArgs e)
        {
            var target = GetDropTarget((DependencyObject)sender);
            // The target's effects are masked by what the source allows, so a target offering
            // Copy|Move on a Copy-only drag yields Copy. Marking the event handled makes later
            // handlers on the route skip it.
            e.Effects = target == null ? DragDropEffects.None : target.GetDropEffects(GetDraggedObject(e.Data)) & e.AllowedEffects;
            e.Handled = true;
        }

        private static void ElementDrop(object sender, DragEventArgs e)
        {
            var element = (UIElement)sender;
            var target = GetDropTarget(element);
            var data = GetDraggedObject(e.Data);
            if (target == null || target.GetDropEffects(data) == DragDropEffects.None) return;
            // The drop position is taken relative to the element and then converted to screen
            // coordinates.
            target.Drop(data, element.PointToScreen(e.GetPosition(element)));
            e.Handled = true;
        }

        public static IDragSource GetDragSource(DependencyObject element)
        {
            return (IDragSource)element.GetValue(DragSourceProperty);
        }

        public static void SetDragSource(DependencyObject element, IDragSource value)
        {
            element.SetValue(DragSourceProperty, value);
        }

        private static void OnDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= ElementMouseDown;
            element.PreviewMouseMove -= ElementMouseMove;
            if (e.NewValue == null) return;
            // Preview (tunnelling) events reach this element before its children handle the press
            // or the move.
            element.PreviewMouseLeftButtonDown += ElementMouseDown;
            element.PreviewMouseMove += ElementMouseMove;
        }

        private static void ElementMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            element.SetValue(StartPointProperty, e.GetPosition(element));
        }

        private static void ElementMouseMove(object sender, MouseEventArgs e)
        {
            var element = (FrameworkElement)sender;
            var start = (Point?)element.GetValue(StartPointProperty);
            if (start == null || e.LeftButton != MouseButtonState.Pressed) return;
            var position = e.GetPosition(element);
            // The drag starts once either axis reaches its system distance. With a distance of 4
            // on both axes, a move from (10,10) to (12,11) returns, while a move to (15,11) starts
            // the drag.
            if (Math.Abs(position.X - start.Value.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(position.Y - start.Value.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            // The point is cleared before DoDragDrop, which blocks until the drag ends, so one
            // press starts at most one drag.
            element.SetValue(StartPointProperty, null);

            var source = GetDragSource(element);
            var effects = source.GetDragEffects(element.DataContext);
            if (effects == DragDropEffects.None) return;
            var data = source.GetData(element.DataContext, start.Value);
            if (data != null)
                DragDrop.DoDragDrop(element, data, effects);
        }
    }
}
