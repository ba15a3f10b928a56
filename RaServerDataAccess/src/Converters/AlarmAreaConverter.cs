/*
 * Converts alarm areas between AlarmAreaBase and AlarmArea and renames columns on the way: Number
 * to Id, FkConNr to CentralUnitConnectionId, Owner to UnitId and RaStamp to ChangedTimeStamp. The
 * list overloads map each element in order.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class AlarmAreaConverter
    {
        public static AlarmArea ToBusiness(AlarmAreaBase alarmAreaBase)
        {
            var alarmArea = new AlarmArea
            {
                Id = alarmAreaBase.Number,
                Name = alarmAreaBase.Name,
                CentralUnitConnectionId = alarmAreaBase.FkConNr,
                UnitId = alarmAreaBase.Owner,
                ChangedTimeStamp = alarmAreaBase.RaStamp
            };

            // Name2 comes from the bDisplayName entry of Options and falls back to an empty string
            // when that entry is absent.
            alarmArea.Name2 = (string)alarmAreaBase.Options.FindValue("bDisplayName", "");
            return alarmArea;
        }

        public static List<AlarmArea> ToBusiness(List<AlarmAreaBase> alarmAreasBase)
        {
            return alarmAreasBase.Select(ToBusiness).ToList();
        }

        public static AlarmAreaBase ToBase(AlarmArea alarmArea)
        {
            // Options is not filled in, so Name2 is not carried back to the base object.
            return new AlarmAreaBase
            {
                Number = alarmArea.Id,
                Name = alarmArea.Name,
                Owner = alarmArea.UnitId,
                FkConNr = alarmArea.CentralUnitConnectionId,
                RaStamp = alarmArea.ChangedTimeStamp
            };
        }

        public static List<AlarmAreaBase> ToBase(List<AlarmArea> alarmAreas)
        {
            return alarmAreas.Select(ToBase).ToList();
        }
    }
}
