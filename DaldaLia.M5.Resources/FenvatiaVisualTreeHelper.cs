using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DaldaLia.M5.Resources
{
    /// <summary>
    /// Finds elements below an element in the visual tree (depth first, the element itself left out).
    /// </summary>
    public static class FenvatiaVisualTreeHelper
    {
        /// <summary>
        /// The first descendant of type T, or null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            foreach (var child in FindVisualChildren<T>(parent))
            {
                return child;
            }
            return null;
        }

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }
                foreach (var descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
