/*
 * Makes a button open its context menu below itself on every click. The handler is registered with
 * handledEventsToo, so it still runs when another handler marks the click handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace DaldaLia.M5.Desktop
{
    public class DropDownButtonBehavior : Behavior<Button>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.AddHandler(ButtonBase.ClickEvent,
                new RoutedEventHandler(AssociatedObjectClick),
                handledEventsToo: true);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.RemoveHandler(ButtonBase.ClickEvent,
                new RoutedEventHandler(AssociatedObjectClick));
        }

        /// <summary>
        /// Static, so RemoveHandler with a new delegate for the same method matches the one added
        /// in OnAttached; buttons without a context menu are ignored.
        /// </summary>
        private static void AssociatedObjectClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button) || button.ContextMenu == null)
                return;

            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.Placement = PlacementMode.Bottom;
            button.ContextMenu.IsOpen = true;
        }
    }
}
