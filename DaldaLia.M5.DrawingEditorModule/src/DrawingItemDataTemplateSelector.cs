using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// Picks the template of a drawing item by its class name (the keys of DrawingResources.xaml, such as
    /// "DrawingDoorModel"), falling back to the template of its base class.
    /// </summary>
    public class DrawingItemDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (item == null || element == null)
            {
                return null;
            }
            for (var type = item.GetType(); type != null; type = type.BaseType)
            {
                if (element.TryFindResource(type.Name) is DataTemplate template)
                {
                    return template;
                }
            }
            return null;
        }
    }
}
