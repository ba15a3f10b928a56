using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DaldaLia.M5.Resources
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Makes every binding in the open windows read its source again, e.g. the texts after a language change.
        /// </summary>
        public static void UpdateAllBindings(this Application application)
        {
            foreach (var window in application.Windows.OfType<Window>())
                window.UpdateBindings();
        }

        /// <summary>
        /// Makes every binding of the element and of the elements inside it read its source again.
        /// </summary>
        public static void UpdateBindings(this FrameworkElement element)
        {
            UpdateBindings((DependencyObject)element);
        }

        private static void UpdateBindings(DependencyObject element)
        {
            var localValues = element.GetLocalValueEnumerator();
            while (localValues.MoveNext())
                BindingOperations.GetBindingExpressionBase(element, localValues.Current.Property)?.UpdateTarget();
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
                UpdateBindings(child);
        }
    }
}
