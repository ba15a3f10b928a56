using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// The commands of a selection of drawing items: one item view model over all of them, whose commands act on
    /// every selected item that allows them (the multi-selection constructors of the item view models).
    /// </summary>
    public static class CommandsView
    {
        /// <summary>
        /// Null when the selection is empty or mixes kinds of items, or its kind has no commands for a selection.
        /// </summary>
        public static IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus> CreateMultiSelectItem(
            ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> selectedItems,
            ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            if (selectedItems == null || selectedItems.Count == 0)
            {
                return null;
            }
            if (selectedItems.All(item => item is InteractiveDrawingDoorViewModel))
            {
                var doors = selectedItems.Cast<InteractiveDrawingDoorViewModel>().ToList();
                return new InteractiveDrawingDoorViewModel(doors.Select(door => door.DrawingItem).ToList(), doors[0].Provider, unitStatuses);
            }
            if (selectedItems.All(item => item is InteractiveDrawingAlarmSectionViewModel))
            {
                var sections = selectedItems.Cast<InteractiveDrawingAlarmSectionViewModel>().ToList();
                return new InteractiveDrawingAlarmSectionViewModel(sections.Select(section => section.DrawingItem).ToList(), sections[0].Provider, unitStatuses);
            }
            if (selectedItems.All(item => item is InteractiveDrawingAttendanceAreaViewModel))
            {
                var areas = selectedItems.Cast<InteractiveDrawingAttendanceAreaViewModel>().ToList();
                return new InteractiveDrawingAttendanceAreaViewModel(areas.Select(area => area.DrawingItem).ToList(), areas[0].Provider, unitStatuses);
            }
            return null;
        }
    }
}
