/*
 * Pairs one alarm area of a drawing with its status for the interactive view. Both are set once in
 * the constructor, and ValidCommands builds a new empty list on each call, so a caller may change
 * the list it gets.
 */
using System.Collections.Generic;
using System.Windows.Input;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// An alarm area on an interactive drawing. It shows its status and offers no commands.
    /// </summary>
    public class InteractiveDrawingAlarmAreaViewModel : IDrawingItemViewModel<DrawingAlarmAreaModel, AlarmAreaStatus>
    {
        public InteractiveDrawingAlarmAreaViewModel(DrawingAlarmAreaModel drawingAlarmArea, AlarmAreaStatus status)
        {
            DrawingItem = drawingAlarmArea;
            Status = status;
        }

        public DrawingAlarmAreaModel DrawingItem { get; private set; }

        public AlarmAreaStatus Status { get; private set; }

        public List<ICommand> ValidCommands()
        {
            return new List<ICommand>();
        }

        public override string ToString()
        {
            // Needs DrawingItem and its AlarmArea to be non-null, since neither is checked.
            return DrawingItem.AlarmArea.Name;
        }
    }
}
