/*
 * Converts alarm systems between AlarmSystemBase and AlarmSystem: PkNumber maps to Id, FkCon maps
 * to ConnectionId and Name is copied. The list overloads map each element in order.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class AlarmSystemConverter
    {
        public static AlarmSystem ToBusiness(AlarmSystemBase alarmSystemBase)
        {
            return new AlarmSystem()
            {
                Id = alarmSystemBase.PkNumber,
                Name = alarmSystemBase.Name,
                ConnectionId = alarmSystemBase.FkCon
            };
        }

        public static List<AlarmSystem> ToBusiness(List<AlarmSystemBase> alarmSystemsBase)
        {
            return alarmSystemsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// This mapping is the exact inverse of ToBusiness, so a round trip through both methods
        /// leaves all three fields unchanged.
        /// </summary>
        public static AlarmSystemBase ToBase(AlarmSystem alarmSystem)
        {
            return new AlarmSystemBase()
            {
                PkNumber = alarmSystem.Id,
                Name = alarmSystem.Name,
                FkCon = alarmSystem.ConnectionId
            };
        }

        public static List<AlarmSystemBase> ToBase(List<AlarmSystem> alarmSystems)
        {
            return alarmSystems.Select(ToBase).ToList();
        }
    }
}
