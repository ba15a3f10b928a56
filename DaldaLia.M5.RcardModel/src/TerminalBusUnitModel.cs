/*
 * Terminal bus unit data; the two reader locations share one enum type. The properties are
 * automatic and raise no change events.
 */
using static SystemResources.Unit;

namespace DaldaLia.M5.RcardModel
{
    public class TerminalBusUnitModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int FirmwareVersion { get; set; }
        public UnitType UnitType { get; set; }
        public ReaderPhysicalLocation ReaderPhysicalLocation { get; set; }
        public ReaderPhysicalLocation ReaderPhysicalLocationSlave { get; set; }
        public bool ReaderSlaveHasKeyboard { get; set; }
    }
}
