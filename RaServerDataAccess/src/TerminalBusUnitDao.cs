/*
 * Derives terminal bus units from a single unit read through UnitWorker. The unit's options tell
 * which terminals exist, and TerminalBusUnitConverter builds one business object per terminal
 * index from the same unit.
 */
namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using DataAccessContract;
    using DbClasses;
    using DbWorkers;
    using UnitConverters;
    using LoggingContract;
    using BusinessObject = BusinessObjects.TerminalBusUnit;

    public class TerminalBusUnitDao : ITerminalBusUnitDao
    {
        private readonly UnitWorker _unitWorker;
        private readonly ILogger _log;

        public TerminalBusUnitDao(ILogger log, UnitWorker unitWorker)
        {
            _log = log;
            _unitWorker = unitWorker;
        }

        public BusinessObject ReadById(IRaSystemConnection connection, int terminalBusUnitId)
        {
            // A terminal bus unit id packs the unit id and the terminal number in decimal, e.g.
            // 1234 reads unit 123, terminal 4.
            var unitId = terminalBusUnitId/10;
            var terminalNumber = terminalBusUnitId%10;
            return TerminalBusUnitConverter.ToBusiness(
                _unitWorker.ReadById(connection, unitId), terminalNumber);
        }

        public List<BusinessObject> Read(IRaSystemConnection connection, int unitId)
        {
            var unit = _unitWorker.ReadById(connection, unitId);
            return GetTerminalBusUnitsIndex(unit).Select(i => TerminalBusUnitConverter.ToBusiness(unit, i)).ToList();
        }

        /// <summary>
        /// Gets all terminalbusunit from the unit options resource variables
        /// </summary>
        /// <param name="unit">the unit</param>
        /// <returns>A list of the terminal bus unit ids</returns>
        private List<int> GetTerminalBusUnitsIndex(UnitBase unit)
        {
            var result = new List<int>();

            for (var i = 0; i < 10; i++)
            {
                // Each of the ten options "sRes.wVersionTerm0" to "sRes.wVersionTerm9" counts when
                // its value is above zero, and a hit at i is stored as i - 1, e.g. a positive
                // sRes.wVersionTerm3 adds index 2.
                if ((int) unit.Options.FindValue("sRes.wVersionTerm" + i.ToString(CultureInfo.InvariantCulture), default(int)) > default(int))
                {
                    result.Add(i - 1);
                }
            }

            return result;
        }
    }
}
