using System.Globalization;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using static SystemResources.Unit;

namespace DaldaLia.M5.RaServerDataAccess.UnitConverters
{
    /// <summary>
    /// A terminal-bus unit as a unit row of its own: its number, name, version and type.
    /// </summary>
    public static partial class TerminalBusUnitConverter
    {
        public static UnitBase ToBase(TerminalBusUnit terminalBusUnit)
        {
            return new UnitBase
            {
                PkUnitNumber = terminalBusUnit.Id,
                Name = terminalBusUnit.Name,
                Version = terminalBusUnit.FirmwareVersion,
                Type = ((int)terminalBusUnit.UnitType).ToString(CultureInfo.InvariantCulture)
            };
        }
    }
}
