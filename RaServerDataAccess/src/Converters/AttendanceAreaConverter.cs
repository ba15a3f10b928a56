/*
 * Converts attendance areas between AttendanceAreaBase and AttendanceArea and renames key columns:
 * PkAttendanceArea to Id, FkOwner to UnitId and FkAttendanceArea to ParentAttendanceAreaId.
 * ToBusiness also pulls Name2 out of the packed Options string. ToBase writes no Options, so Name2
 * is lost on the way back.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class AttendanceAreaConverter
    {
        public static AttendanceArea ToBusiness(AttendanceAreaBase attendanceAreaBase)
        {
            string name2 = "";

            if (attendanceAreaBase.Options != null)
            {
                // Options holds segments separated by '¤', and the one whose text contains Name2
                // in any letter case is picked; SingleOrDefault throws InvalidOperationException
                // if more than one segment matches.
                var name2String = attendanceAreaBase.Options.Split('¤')
                    .SingleOrDefault(x => x.IndexOf("Name2", System.StringComparison.OrdinalIgnoreCase) != -1);

                if (name2String != null)
                {
                    // Takes the text between the first and second '=', so a segment Name2=Lobby
                    // gives Lobby, while a segment with no '=' throws IndexOutOfRangeException.
                    name2 = name2String.Split('=')[1];
                }
            }

            var attendanceArea = new AttendanceArea
            {
                Id = attendanceAreaBase.PkAttendanceArea,
                Name = attendanceAreaBase.Name,
                ChangedTimeStamp = attendanceAreaBase.RaStamp,
                UnitId = attendanceAreaBase.FkOwner,
                CentralUnitConnectionId = attendanceAreaBase.FkConNr,
                ParentAttendanceAreaId = attendanceAreaBase.FkAttendanceArea,
                Name2 = name2
            };

            return attendanceArea;
        }

        public static List<AttendanceArea> ToBusiness(List<AttendanceAreaBase> attendanceAreasBase)
        {
            return attendanceAreasBase.Select(ToBusiness).ToList();
        }

        public static AttendanceAreaBase ToBase(AttendanceArea attendanceArea)
        {
            return new AttendanceAreaBase
            {
                PkAttendanceArea = attendanceArea.Id,
                Name = attendanceArea.Name,
                RaStamp = attendanceArea.ChangedTimeStamp,
                FkConNr = attendanceArea.CentralUnitConnectionId,
                FkOwner = attendanceArea.UnitId,
                FkAttendanceArea = attendanceArea.ParentAttendanceAreaId
            };
        }

        public static List<AttendanceAreaBase> ToBase(List<AttendanceArea> attendanceAreas)
        {
            return attendanceAreas.Select(ToBase).ToList();
        }
    }
}
