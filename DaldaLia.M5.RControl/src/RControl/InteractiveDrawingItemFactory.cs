using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Wraps a drawing item in the view model that shows it and sends its commands, with the live status that
    /// R-Control keeps for the item's unit. An item of no known kind gives null.
    /// </summary>
    public static class InteractiveDrawingItemFactory
    {
        public static IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus> CreateViewModel(DrawingItemModel item, RcontrolViewModel rvm)
        {
            var status = rvm.DuM.GetUnitStatus(item);
            var statuses = RcontrolViewModel.GetUnitStatuses();
            switch (item)
            {
                case DrawingDoorModel door:
                    return new InteractiveDrawingDoorViewModel(door, (DoorStatus)status, rvm.Provider, statuses);
                case DrawingAlarmSectionModel section:
                    return new InteractiveDrawingAlarmSectionViewModel(section, (AlarmSectionStatus)status, rvm.Provider, statuses);
                case DrawingAlarmAreaModel area:
                    return new InteractiveDrawingAlarmAreaViewModel(area, (AlarmAreaStatus)status);
                case DrawingAttendanceAreaModel attendanceArea:
                    return new InteractiveDrawingAttendanceAreaViewModel(attendanceArea, (AttendanceStatus)status, rvm.Provider, statuses);
                case DrawingCameraModel camera:
                    return new InteractiveDrawingCameraViewModel(camera, (CameraStatus)status, rvm.Provider, statuses);
                case DrawingLinkToDrawingModel link:
                    return new InteractiveDrawingLinkViewModel(link, (DrawingLinkStatus)status);
                default:
                    return null;
            }
        }
    }
}
