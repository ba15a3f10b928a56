using System.Windows.Controls;

namespace DaldaLia.M5.DrawingEditorModule.ListBoxEx
{
    /// <summary>
    /// The container ListBoxEx makes for each item; DragCanvas orders its children as these.
    /// </summary>
    public class ListBoxExItem : ListBoxItem
    {
    }
}
