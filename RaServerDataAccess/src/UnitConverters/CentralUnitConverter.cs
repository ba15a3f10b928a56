/*
 * Maps between UnitBase rows and CentralUnit objects, copying only PkUnitNumber↔Id, Name and
 * Pos↔Position. All other UnitBase columns stay at their defaults when a CentralUnit is turned
 * back into a base row.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.UnitConverters
{
    public static class CentralUnitConverter
    {
        public static CentralUnit ToBusiness(UnitBase unitBase)
        {
            var centralUnit = new CentralUnit
            {
                Id = unitBase.PkUnitNumber,
                Name = unitBase.Name,
                Position = unitBase.Pos
            };
            return centralUnit;
        }

        public static List<CentralUnit> ToBusiness(List<UnitBase> centralUnitsBase)
        {
            // The list overloads pass the single-item method as a method group, so a change to the
            // field mapping applies to both forms.
            return centralUnitsBase.Select(ToBusiness).ToList();
        }

        public static UnitBase ToBase(CentralUnit centralUnit)
        {
            return new UnitBase
            {
                PkUnitNumber = centralUnit.Id,
                Name = centralUnit.Name,
                Pos = centralUnit.Position,
            };
        }

        public static List<UnitBase> ToBase(List<CentralUnit> centralUnits)
        {
            return centralUnits.Select(ToBase).ToList();
        }
    }
}
