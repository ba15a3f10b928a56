/*
 * Declares a worker that loads a unit through UnitWorker and reads its per-input option values by
 * position. It also declares UnitInputBase, a plain property holder for one unit input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    internal class UnitInputWorker
    {
        private readonly UnitWorker _unitWorker;

        public UnitInputWorker(UnitWorker unitWorker)
        {
            _unitWorker = unitWorker;
        }

        public List<UnitInputBase> ReadAllInputs(IRaSystemConnection connection, int unitId)
        {
            // Loads the unit first because the input count and the input names are looked up in
            // its Options.
            UnitBase myUnitBase = _unitWorker.ReadById(connection, unitId);
            int number = (int) myUnitBase.Options.FindValue("", 0);

            for (int i = 0; i < number; i++)
            {
                // Keys are built with the index formatted in the invariant culture; for i = 2 the
                // key is sInput[2].bName.
                string name = (string) myUnitBase.Options.FindValue($"sInput[{i.ToString(CultureInfo.InvariantCulture)}].bName", "");
            }
            return null;
        }
    }

    internal class UnitInputBase
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public int Type { get; set; }
        public int ResistorLevel { get; set; }
        public int EntryTimeType { get; set; }
        public int ExitTimeType { get; set; }
        public int AutoOnOmit { get; set; }
        public int ManualOmit { get; set; }
        public int AccessGroup { get; set; }
        public int XmlId { get; set; }
    }
}
