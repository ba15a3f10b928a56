/*
 * Reads unit records through the injected UnitWorker for a given connection, converts them to
 * business Unit objects with UnitConverter, and filters them with DeviceFilter. Most list queries
 * keep only records that pass IsUnit before conversion, while the id-list lookup drops central
 * units after conversion instead. The single-unit lookup shortens long names, and the I/O name
 * lookup reads per-port option values from the raw record rather than a converted one. The worker
 * is the only state, shared by every method.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;
using DaldaLia.M5.RaServerDataAccess.Filters;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.UnitConverters;
using DaldaLia.M5.BusinessObjects;
using static SystemResources.Unit;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class UnitDao : IUnitDao
    {
        private readonly UnitWorker _unitWorker;
        
        public UnitDao(UnitWorker unitWorker)
        {
            _unitWorker = unitWorker;
        }

        /// <summary>
        /// Fetch a specific unit from a connection (database, ra server).
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public Unit GetUnitById(IRaSystemConnection connection, int unitId)
        {
            var unit = UnitConverter.ToBusiness(_unitWorker.ReadById(connection, unitId));
            if (unit != null)
            {
                // The name is shortened so that name plus position totals exactly 50 characters.
                // It keeps the first 46 minus the position length, then adds "~" and the original
                // name's last 3 characters. Example: name 60 and position 10 give remove = 24. The
                // first 36 characters are kept, then "~" and 3 more, so the name becomes 40 and
                // the total is 50.
                if (unit.Name.Length + unit.Position.Length > 50)
                {
                    var remove = unit.Name.Length + unit.Position.Length - 46;
                    unit.Name = unit.Name.Remove(46 - unit.Position.Length, remove) + "~" +
                                unit.Name.Substring(unit.Name.Length - 3, 3);
                }
            }
            return unit;
        }

        /// <summary>
        /// Fetch a list of units from a connection, central units are left out.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="unitIds"></param>
        /// <returns></returns>
        public List<Unit> GetUnitByIds(IRaSystemConnection connection, List<int> unitIds)
        {
            var retVal = new List<Unit>();
            foreach (var id in unitIds)
            {
                // Each id is read separately, so duplicate ids give duplicate entries, and results
                // keep input order. Entries that IsCentralUnit accepts are skipped.
                var unit = UnitConverter.ToBusiness(_unitWorker.ReadById(connection, id));
                if (DeviceFilter.IsCentralUnit(unit))
                    continue;
                retVal.Add(unit);
            }
            return retVal;
        }

        /// <summary>
        /// Only the B9512 and B9512G types count as supporting drawings.
        /// </summary>
        private bool UnitsThatSupportDrawings(Unit unit)
        {
            if ((unit.Type == UnitType.B9512) || (unit.Type == UnitType.B9512G))
                return true;

            return false;
        }


        public List<Unit> GetUnitsSupportsDrawings(IRaSystemConnection connection)
        {
            // IsUnit filters the raw records before conversion, and the drawing-type check runs on
            // the converted units.
            var dbUnits = _unitWorker.ReadAll(connection).Where(DeviceFilter.IsUnit).ToList();
            var businessUnits = UnitConverter.ToBusiness(dbUnits);
            var retVal = businessUnits.Where(UnitsThatSupportDrawings).ToList();
            return retVal;
        }

        /// <summary>
        /// Retrives all units with a specific parent, normally unit id 0.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public List<Unit> GetUnitsChild(IRaSystemConnection connection, int unitId)
        {
            // Only records whose parent is unitId are read, then they are filtered by IsUnit.
            var businessUnits = UnitConverter.ToBusiness(_unitWorker.ReadByParentId(connection, unitId).Where(DeviceFilter.IsUnit).ToList());
            return businessUnits;
        }

        /// <summary>
        /// Fetches all units.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<Unit> GetAllUnits(IRaSystemConnection connection)
        {
            var businessUnits = UnitConverter.ToBusiness(_unitWorker.ReadAll(connection).Where(DeviceFilter.IsUnit).ToList());
            return businessUnits;
        }

        /// <summary>
        /// Fetches all units in a given domain.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="domainId"></param>
        /// <returns></returns>
        public List<Unit> GetAllUnitsByDomainId(IRaSystemConnection connection, int domainId)
        {
            var businessUnits = UnitConverter.ToBusiness(_unitWorker.ReadByDomainId(connection, domainId).Where(DeviceFilter.IsUnit).ToList());
            return businessUnits;
        }

        public List<Unit> GetAllUnitsByCentralUnitConnection(IRaSystemConnection connection, int centralUnitConnectionId)
        {
            // Returns the units read for the given central unit connection id that pass IsUnit.
            var businessUnits = UnitConverter.ToBusiness(_unitWorker.ReadByConnectionId(connection, centralUnitConnectionId).Where(DeviceFilter.IsUnit).ToList());
            return businessUnits;
        }

        ///<summary>
        ///Get Input output name
        ///</summary> 
        public string GetUnitIoName(IRaSystemConnection connection, int unitId, InputOutputType inputOutputType, int portNumber)
        {
            // The raw record is used because the port names live in its Options. A missing unit
            // yields null, not an empty string.
            var unit = _unitWorker.ReadById(connection, unitId);
            if (unit == null) return null;
            var retVal = GetUnitName(unit, inputOutputType, portNumber);

            return retVal;
        }


        private string GetUnitName(UnitBase unitBase, InputOutputType inputOutputType, int portNumber)
        {
            string retVal;
            // The key is built with invariant culture so the port digits are not localized. For
            // example, input port 3 looks up "sInput[3].bName". Any type other than Input is
            // treated as an output, and "" is passed to FindValue as the default.
            if (inputOutputType == InputOutputType.Input)
                retVal = (string)unitBase.Options.FindValue("sInput[" + portNumber.ToString(CultureInfo.InvariantCulture) + "].bName", "");
            else
                retVal = (string)unitBase.Options.FindValue("sOutput[" + portNumber.ToString(CultureInfo.InvariantCulture) + "].bName", "");
            return retVal;
        }
    }
}
