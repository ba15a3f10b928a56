using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using SystemResources;

namespace DaldaLia.M5.RaServerDataAccess.Filters
{
    /// <summary>
    /// Splits unit rows into central units and other units by their Type.
    /// </summary>
    static class DeviceFilter
    {
        public static List<UnitBase> GetCentralUnit(List<UnitBase> unitBases)
        {
            // Type is stored as text and must parse as an int; a null or non-numeric Type throws
            // FormatException or ArgumentNullException.
            return unitBases.Where(u => int.Parse(u.Type).Equals((int) Unit.UnitType.Centralunit)).ToList();
        }

        /// <summary>
        /// Returns a list without all central units, so you only get
        /// "real" units.
        /// </summary>
        public static List<UnitBase> RemoveCentralUnit(List<UnitBase> unitBases)
        {
            return unitBases.Where(u => !int.Parse(u.Type).Equals((int)Unit.UnitType.Centralunit)).ToList();
        }

        /// <summary>
        /// Returns true if the unit is a central unit, otherwise false
        /// </summary>
        public static bool IsCentralUnit(UnitBase unitBase)
        {
            // A null unit is not a central unit, but Type is still parsed and can throw.
            if (unitBase == null) return false;
            return int.Parse(unitBase.Type).Equals((int)Unit.UnitType.Centralunit);
        }

        /// <summary>
        /// Returns true if the unit is not a central unit, otherwise false
        /// </summary>
        public static bool IsUnit(UnitBase unitBase)
        {
            // Unlike IsCentralUnit, a null unitBase throws here.
            return !int.Parse(unitBase.Type).Equals((int)Unit.UnitType.Centralunit);
        }
        /// <summary>
        /// Returns true if the unit is a central unit, otherwise false
        /// </summary>
        public static bool IsCentralUnit(BusinessObjects.Unit unit)
        {
            if (unit == null) return false;
            return unit.Type == Unit.UnitType.Centralunit;
        }
    }
}
