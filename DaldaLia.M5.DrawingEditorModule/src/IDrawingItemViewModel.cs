using System.Collections.Generic;
using System.Windows.Input;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// An item of an interactive drawing: its drawing item, its live status and the commands the operator may
    /// give now. Covariant, so R-Control keeps every item as IDrawingItemViewModel&lt;DrawingItemModel, AbstractUnitStatus&gt;.
    /// </summary>
    public interface IDrawingItemViewModel<out TItem, out TStatus>
    {
        TItem DrawingItem { get; }

        TStatus Status { get; }

        List<ICommand> ValidCommands();
    }
}
