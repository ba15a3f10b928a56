/*
 * Loads the system's attendance areas from the provider once, at construction. It also exposes a
 * drag source whose DataContext is this view model: a drag offers Copy only while an area is
 * selected, and it hands over the selected area itself.
 */
using System.Collections.ObjectModel;
using System.Windows;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources.Behaviors.DragDropBehavior;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// The attendance areas of the system; dragging hands the selected area to the drawing.
    /// </summary>
    public class AttendanceAreaSelectionViewModel
    {
        public ObservableCollection<AttendanceAreaModel> AttendanceAreas { get; private set; }

        public AttendanceAreaModel SelectedAttendanceArea { get; set; }

        public IDragSource DragSource { get; private set; }

        public AttendanceAreaSelectionViewModel(IProvider provider)
        {
            // The mouse location is ignored, so the drop target receives the selected
            // AttendanceAreaModel as the dragged object.
            DragSource = new DragSource<AttendanceAreaSelectionViewModel>(
                viewModel => viewModel.SelectedAttendanceArea == null ? DragDropEffects.None : DragDropEffects.Copy,
                (viewModel, mouseLocation) => viewModel.SelectedAttendanceArea);
            AttendanceAreas = new ObservableCollection<AttendanceAreaModel>(provider.GetAttendanceAreas());
        }
    }
}
