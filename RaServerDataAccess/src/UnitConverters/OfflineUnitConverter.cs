/*
 * Converts between OfflineUnitBase rows and OfflineUnit objects in both directions. Single-item
 * methods return null for null input, and the list methods apply them to each element. Reading a
 * row also turns its string Type into the UnitType enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using static SystemResources.Unit;

namespace DaldaLia.M5.RaServerDataAccess.UnitConverters
{
    /// <summary>
    /// The class has no access modifier, so it is internal, while all its methods are static.
    /// </summary>
    class OfflineUnitConverter
    {
        public static List<OfflineUnit> ToBusiness(List<OfflineUnitBase> unitBases)
        {
            return unitBases.Select(ToBusiness).ToList();
        }

        public static OfflineUnit ToBusiness(OfflineUnitBase unitBase)
        {
            // A null row maps to null, so the list overload passes null entries through instead of
            // dropping them.
            if (unitBase == null)
            {
                return null;
            }

            var result = new OfflineUnit
            {
                Id = unitBase.PkOfflineUnit,
                DomainId = unitBase.RaSystem,
                Name = unitBase.Name,
                Address = unitBase.Address,
                ChangedTimeStamp = unitBase.RaStamp,
                Position = unitBase.Pos,
                SyncStatus = unitBase.UnitSyncStatus,
                SyncTime = unitBase.UnitSyncTime
            };

            // Type is parsed as an integer and then checked against UnitType. For example, "7"
            // becomes UnitType 7 only if that value is defined in the enum; otherwise the result
            // is NOT_READABLE. A null or non-numeric Type string makes int.Parse throw before the
            // check is reached.
            if(Enum.IsDefined(typeof(UnitType), int.Parse(unitBase.Type)))
            {
                result.Type = (UnitType)int.Parse(unitBase.Type);
            }
            else
            {
                result.Type = (UnitType)UnitType.NOT_READABLE;
            }
            return result;
        }


        /// <summary>
        /// Despite its name, this overload goes from OfflineUnit to OfflineUnitBase through ToBase.
        /// It is told apart from the other ToBusiness list method only by its parameter type.
        /// </summary>
        public static List<OfflineUnitBase> ToBusiness(List<OfflineUnit> unitBases)
        {
            return unitBases.Select(ToBase).ToList();
        }

        /// <summary>
        /// Type is not set on the new base row, so it keeps its default null value.
        /// </summary>
        public static OfflineUnitBase ToBase(OfflineUnit unit)
        {
            if (unit == null)
            {
                return null;
            }

            return new OfflineUnitBase
            {
                PkOfflineUnit = unit.Id,
                RaSystem = unit.DomainId,
                Name = unit.Name,
                Address = unit.Address,
                RaStamp = unit.ChangedTimeStamp,
                Pos = unit.Position,
                UnitSyncStatus = unit.SyncStatus,
                UnitSyncTime = unit.SyncTime
            };
        }
    }
}
