/*
 * Maps alarms, events and drawing items to the unit statuses and drawings held by the owning
 * RcontrolViewModel, using its static status dictionary and its per-unit-id and per-drawing-item
 * tables. Every public method is marked Synchronized, so calls on one mapper instance take a lock
 * on that instance and run one at a time. Lookups that come from alarms or events go through the
 * int overload of GetUnitStatus, which applies the per-type match rules. Lookups keyed by an
 * object read the dictionary directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    public class DrawingUnitMapper
    {
        private readonly RcontrolViewModel _rvm;

        /// <summary>
        /// Returns the distinct inner models of every alarm section status, or an empty list when
        /// there are none. The Distinct query is deferred, so it is evaluated when the caller
        /// enumerates it, after this method has returned and released its lock. The four GetAll
        /// methods below follow the same pattern, each for its own status type.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<AlarmSectionModel> GetAllAlarmSections()
        {
            return RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmSectionStatus>().Any() 
                ? RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmSectionStatus>().Select(x => x.GetInnerModel()).Distinct()
                : new List<AlarmSectionModel>();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<AlarmAreaModel> GetAllAlarmAreas()
        {
            return RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>().Any() 
                ? RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>().Select(x => x.GetInnerModel()).Distinct()
                : new List<AlarmAreaModel>();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<UnitLiteModel> GetAllDoors()
        {
            return RcontrolViewModel.GetUnitStatuses().Values.OfType<DoorStatus>().Any() 
                ? RcontrolViewModel.GetUnitStatuses().Values.OfType<DoorStatus>().Select(x => x.GetInnerModel()).Distinct()
                : new List<UnitLiteModel>();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<CameraModel> GetAllCameras()
        {
            return RcontrolViewModel.GetUnitStatuses().Values.OfType<CameraStatus>().Any()
                ? RcontrolViewModel.GetUnitStatuses().Values.OfType<CameraStatus>().Select(x => x.GetInnerModel()).Distinct()
                : new List<CameraModel>();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<AttendanceAreaModel> GetAllAttendanceAreas()
        {
            return RcontrolViewModel.GetUnitStatuses().Values.OfType<AttendanceStatus>().Any()
                ? RcontrolViewModel.GetUnitStatuses().Values.OfType<AttendanceStatus>().Select(x => x.GetInnerModel()).Distinct()
                : new List<AttendanceAreaModel>();
        }

        /// <summary>
        /// Collects each drawing once and stops at the first pass that finds anything. Alarm
        /// sections are matched on unit id, extension number and IO number. Only when no section
        /// matches are alarm areas matched, using the alarm's GlobalUnitId and extension number.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<DrawingModel> GetDrawingsContainingUnit(RaAlarm a)
        {
            var matchingDrawings = new List<DrawingModel>();
            // SelectMany is lazy and each drawing is added inside the loop body, so the Contains
            // filter drops later matches from a drawing already added. For example, a drawing with
            // two matching sections is yielded once and the second section is filtered out.
            foreach (var d in _rvm.Drawings.SelectMany(drawing => drawing.Items.OfType<DrawingAlarmSectionModel>()
                .Where(section => section != null &&
                                  section.AlarmSection != null &&
                                  section.AlarmSection.UnitId == a.UnitId &&
                                  section.AlarmSection.CentralUnitConnectionId == a.ExtensionNumber &&
                                  section.AlarmSection.InputPortNumber == a.IoNumber &&
                                  !matchingDrawings.Contains(drawing)), (drawing, section) => drawing))
            {
                matchingDrawings.Add(d);
            }

            if (matchingDrawings.Count > 0)
            {
                return matchingDrawings;
            }

            foreach (var d in _rvm.Drawings.SelectMany(drawing => drawing.Items.OfType<DrawingAlarmAreaModel>()
                .Where(alarmArea => alarmArea != null &&
                                    alarmArea.AlarmArea != null &&
                                    alarmArea.AlarmArea.UnitId == a.GlobalUnitId &&
                                    alarmArea.AlarmArea.CentralUnitConnectionId == a.ExtensionNumber &&
                                    !matchingDrawings.Contains(drawing)), (drawing, alarmArea) => drawing))
            {
                matchingDrawings.Add(d);
            }

            return matchingDrawings;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<AbstractUnitStatus> GetUnitStatus(RaEvent e)
        {
            return GetUnitStatus(e.UnitId, e.ExtensionNumber, e.IoNumber, e.EventType);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<AbstractUnitStatus> GetUnitStatus(RaAlarm a)
        {
            // Falls back to GlobalUnitId when UnitId is not a key of the unit id table. With
            // UnitId 7 absent and GlobalUnitId 42 present, the lookup uses 42.
            var id = a.UnitId;
            if (!_rvm.GetUnitIdTableStatuses().ContainsKey(id))
            {
                id = a.GlobalUnitId;
            }
            return GetUnitStatus(id, a.ExtensionNumber, a.IoNumber, a.AlarmType);
        }

        /// <summary>
        /// Filters the statuses stored under unitId with per-type rules. Areas and attendance match
        /// on unit and extension when alarmType is over 1000. Sections also need the same input
        /// port. Doors need ioNumber 0. With alarmType 1001 and ioNumber 3, a door is skipped and a
        /// section matches only on port 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerable<AbstractUnitStatus> GetUnitStatus(int unitId, int extensionNumber, int ioNumber, int alarmType)
        {
            var rtn = new List<AbstractUnitStatus>();
            // An unknown unit id gives an empty list, not null.
            if (!_rvm.GetUnitIdTableStatuses().ContainsKey(unitId))
            {
                return rtn;
            }

            // Statuses of any other type fall through every branch and are never returned.
            foreach (var model in _rvm.GetUnitIdTableStatuses()[unitId])
            {
                if (model is AlarmAreaStatus)
                {
                    var alarmModel = ((AlarmAreaStatus)model).GetInnerModel();
                    if (alarmModel.UnitId == unitId && alarmModel.CentralUnitConnectionId == extensionNumber && alarmType > 1000)
                    {
                        rtn.Add(model);
                    }
                }
                else if (model is AlarmSectionStatus)
                {
                    var alarmModel = ((AlarmSectionStatus)model).GetInnerModel();
                    if (alarmModel.UnitId == unitId && alarmModel.CentralUnitConnectionId == extensionNumber && alarmModel.InputPortNumber == ioNumber)
                    {
                        rtn.Add(model);
                    }
                }
                else if (model is AttendanceStatus)
                {
                    var attendanceModel = ((AttendanceStatus)model).GetInnerModel();
                    if (attendanceModel.UnitId == unitId && attendanceModel.CentralUnitConnectionId == extensionNumber && alarmType > 1000)
                    {
                        rtn.Add(model);
                    }
                }
                else if (model is DoorStatus)
                {
                    var doorModel = ((DoorStatus)model).GetInnerModel();
                    if (doorModel.UnitId == unitId && doorModel.CentralUnitConnectionId == extensionNumber && ioNumber == 0)
                    {
                        rtn.Add(model);
                    }
                }
            }

            return rtn;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public AbstractUnitStatus GetUnitStatus(BaseModel model)
        {
            var dict = RcontrolViewModel.GetUnitStatuses();
            if (!dict.ContainsKey(model))
            {
                return null;
            }
            return dict[model];
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public AbstractUnitStatus GetUnitStatus(DrawingItemModel model)
        {
            if (model is DrawingAlarmSectionModel)
            {
                return RcontrolViewModel.GetUnitStatuses()[((DrawingAlarmSectionModel)model).AlarmSection];
            }
            if (model is DrawingAlarmAreaModel)
            {
                return RcontrolViewModel.GetUnitStatuses()[((DrawingAlarmAreaModel)model).AlarmArea];
            }
            if (model is DrawingDoorModel)
            {
                return RcontrolViewModel.GetUnitStatuses()[((DrawingDoorModel)model).Unit];
            }
            if (model is DrawingAttendanceAreaModel)
            {
                return RcontrolViewModel.GetUnitStatuses()[((DrawingAttendanceAreaModel)model).AttendanceArea];
            }
            if (model is DrawingCameraModel)
            {
                return RcontrolViewModel.GetUnitStatuses()[((DrawingCameraModel)model).Camera];
            }
            if (model is DrawingLinkToDrawingModel)
            {
                return RcontrolViewModel.GetUnitStatuses()[model];
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public DrawingItemModel GetDrawingItem<T>(int id)
        {
            if (typeof(T) == typeof(DrawingAlarmAreaModel) && _rvm.GetDrawingAlarmAreaTable().ContainsKey(id))
            {
                return _rvm.GetDrawingAlarmAreaTable()[id];
            }
            if (typeof(T) == typeof(DrawingAlarmSectionModel) && _rvm.GetDrawingAlarmSectionTable().ContainsKey(id))
            {
                return _rvm.GetDrawingAlarmSectionTable()[id];
            }
            if (typeof(T) == typeof(DrawingAttendanceAreaModel) && _rvm.GetDrawingAttendanceTable().ContainsKey(id))
            {
                return _rvm.GetDrawingAttendanceTable()[id];
            }
            if (typeof(T) == typeof(DrawingCameraModel) && _rvm.GetDrawingCameraTable().ContainsKey(id))
            {
                return _rvm.GetDrawingCameraTable()[id];
            }
            if (typeof(T) == typeof(DrawingDoorModel) && _rvm.GetDrawingDoorTable().ContainsKey(id))
            {
                return _rvm.GetDrawingDoorTable()[id];
            }
            if (typeof(T) == typeof(DrawingLinkToDrawingModel) && _rvm.GetDrawingLinkTable().ContainsKey(id))
            {
                return _rvm.GetDrawingLinkTable()[id];
            }
            return null;
        }

        /// <summary>
        /// The view model is required, since the drawing, status and table lookups all go through
        /// it.
        /// </summary>
        public DrawingUnitMapper(RcontrolViewModel rvm)
        {
            _rvm = rvm;
        }
    }
}
