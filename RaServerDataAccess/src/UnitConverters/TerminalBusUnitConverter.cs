/*
 * Builds a terminal bus unit from its parent unit row, reading every field from option entries
 * whose keys include the terminal index. Missing entries fall back to empty or zero defaults. The
 * list overloads map each element through Enumerable.Select.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using static SystemResources.Unit;

namespace DaldaLia.M5.RaServerDataAccess.UnitConverters
{
    public static partial class TerminalBusUnitConverter
    {
        /// <summary>
        /// A terminal bus unit has no row of its own. Its data lives in the parent unit's options,
        /// indexed by terminalBusUnitId.
        /// </summary>
        public static TerminalBusUnit ToBusiness(UnitBase unitBase, int terminalBusUnitId)
        {
            // Id is built by joining the decimal digits of the parent key and the terminal index,
            // then parsing the text, so parent 12 with index 3 gives "123", which becomes 123.
            // int.Parse throws OverflowException if the joined digits exceed the int range. The
            // sTermInfo keys use the index as it is, while the version key uses index + 1, so
            // index 0 reads sTermInfo[0] and sRes.wVersionTerm1.
            var terminalBusUnit = new TerminalBusUnit
            {
                Id = int.Parse(unitBase.PkUnitNumber.ToString(CultureInfo.InvariantCulture)+ terminalBusUnitId.ToString(CultureInfo.InvariantCulture)),
                Name =
                    (string)
                        unitBase.Options.FindValue("sProp.sTermInfo[" + terminalBusUnitId.ToString(CultureInfo.InvariantCulture) + "].sTermName",
                            ""),
                FirmwareVersion =
                    (int)
                        unitBase.Options.FindValue("sRes.wVersionTerm" + (terminalBusUnitId + 1).ToString(CultureInfo.InvariantCulture), 0),
                ReaderPhysicalLocation =
                    (ReaderPhysicalLocation)
                        unitBase.Options.FindValue("sProp.sTermInfo[" + terminalBusUnitId.ToString(CultureInfo.InvariantCulture) + "].btOutReaderA", 0),
                ReaderPhysicalLocationSlave =
                    (ReaderPhysicalLocation)
                        unitBase.Options.FindValue("sProp.sTermInfo[" + terminalBusUnitId.ToString(CultureInfo.InvariantCulture) + "].btOutReaderB", 0),
                ReaderSlaveHasKeyboard =
                    Convert.ToBoolean(
                        unitBase.Options.FindValue("sProp.sTermInfo[" + terminalBusUnitId.ToString(CultureInfo.InvariantCulture) + "].btUsePinReaderB", 0))
            };

            // The cast throws if the stored value is not a boxed int. Values that are not defined
            // in UnitType become NOT_READABLE.
            var unitTypeValue = (int)
                unitBase.Options.FindValue("sRes.bTerm" + (terminalBusUnitId + 1).ToString(CultureInfo.InvariantCulture) + "Type", 0);
            // The type key also uses index + 1, like the version key, so index 0 reads
            // sRes.bTerm1Type.
            if (Enum.IsDefined(typeof(UnitType), unitTypeValue)) {
                terminalBusUnit.UnitType =
                (UnitType)
                    unitTypeValue;
            }
            else
            {
                terminalBusUnit.UnitType = UnitType.NOT_READABLE;
            }



            return terminalBusUnit;
        }

        public static List<TerminalBusUnit> ToBusiness(List<UnitBase> terminalBusUnitsBase)
        {
            // Enumerable.Select throws ArgumentNullException when the list is null, so a null
            // input never returns an empty list.
            return terminalBusUnitsBase.Select(ToBusiness).ToList();
        }

        public static List<UnitBase> ToBase(List<TerminalBusUnit> terminalBusUnits)
        {
            return terminalBusUnits.Select(ToBase).ToList();
        }
    }
}
