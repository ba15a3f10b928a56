/*
 * Holds values read by DbObjectMapper. AlarmInputType is an enum, and the mapper has no default
 * for it, so a null column for it fails the read.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    using static SystemResources.Unit;

    public class AlarmUnitInputBase
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int AlarmAddress { get; set; }

        public int InputPortNumber { get; set; }

        public AlarmInputTypeNumber AlarmInputType { get; set; }

        public bool IsVirtualConnection { get; set; }

        public int IconId { get; set; }
    }
}
