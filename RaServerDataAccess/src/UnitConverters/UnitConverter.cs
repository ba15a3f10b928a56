/*
 * Converts units between the database class UnitBase and the business object Unit, and the list
 * overloads map each element in order. ToBusiness copies columns, reads the input and output
 * counts from the option list, derives Address from the unit number and turns the stored type
 * string into a UnitType. ToBase rebuilds the type string and an option list that holds only the
 * two counts.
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
    class UnitConverter
    {
        public static List<Unit> ToBusiness(List<UnitBase> unitBases)
        {
            return unitBases.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// A null unit base yields null rather than an exception, and the list overload then puts
        /// null at that position.
        /// </summary>
        public static Unit ToBusiness(UnitBase unitBase)
        {
            if (unitBase == null)
            {
                return null;
            }

            // Id and UnitId both take PkUnitNumber, and missing count options give 0. Address
            // keeps the low 12 bits of the unit number, so 0x1234 (4660) gives 0x234 (564).
            var unit = new Unit
            {
                ChangedTimeStamp = unitBase.RaStamp,
                Id = unitBase.PkUnitNumber,
                UnitId = unitBase.PkUnitNumber,
                Name = unitBase.Name,
                Position = unitBase.Pos,
                BusType = unitBase.BusType,
                CentralUnitConnectionId = unitBase.ConNumber,
                DomainId = unitBase.RaSystem,
                LastEvent = unitBase.LastEvent,
                ParentUnitId = unitBase.Parent,
                State = unitBase.State,
                Version = unitBase.Version,
                NumberOfInputs = (int)unitBase.Options.FindValue("sRes.bInputCount", 0),
                NumberOfOutputs = (int)unitBase.Options.FindValue("sRes.bOutputCount", 0),
                Address = unitBase.PkUnitNumber & 0xFFF
            };
            // Type is stored as a decimal string: a number defined in UnitType is cast directly,
            // any other number becomes CustomUnit, and a non-numeric string makes int.Parse throw.
            if (Enum.IsDefined(typeof(UnitType), int.Parse(unitBase.Type)))
            {
                unit.Type = (UnitType)int.Parse(unitBase.Type);
            }
            else
            {
                unit.Type = UnitType.CustomUnit;
            }
            return unit;
        }

        public static List<UnitBase> ToBase(List<Unit> units)
        {
            return units.Select(ToBase).ToList();
        }

        public static UnitBase ToBase(Unit unit)
        {
            if (unit == null)
            {
                return null;
            }

            // Type is written in the invariant culture so that ToBusiness can parse it back.
            // Address and UnitId are not stored, and options other than the two counts are not
            // kept.
            var unitBase = new UnitBase
            {
                RaStamp = unit.ChangedTimeStamp,
                PkUnitNumber = unit.Id,
                Name = unit.Name,
                Pos = unit.Position,
                Type = ((int)unit.Type).ToString(System.Globalization.CultureInfo.InvariantCulture),
                BusType = unit.BusType,
                ConNumber = unit.CentralUnitConnectionId,
                RaSystem = unit.DomainId,
                LastEvent = unit.LastEvent,
                Parent = unit.ParentUnitId,
                State = unit.State,
                Version = unit.Version,
                Options =
                    new ConfigurationOptionList
                    {
                        new ConfigurationOption("sRes.bInputCount",
                            unit.NumberOfInputs.ToString(CultureInfo.InvariantCulture)),
                        new ConfigurationOption("sRes.bOutputCount",
                            unit.NumberOfOutputs.ToString(CultureInfo.InvariantCulture))
                    }
            };
            return unitBase;
        }

        /// <summary>
        /// Reports whether any option from sRes.wVersionTerm0 through sRes.wVersionTerm9 holds a
        /// value above zero and stops at the first hit; a missing entry counts as 0.
        /// </summary>
        private static bool HasTerminalBusUnits(ConfigurationOptionList configurationOptionList)
        {
            for (int busNumber = 0; busNumber < 10; busNumber++)
            {
                if ((int)configurationOptionList.FindValue("sRes.wVersionTerm" + busNumber.ToString(CultureInfo.InvariantCulture), 0) > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
