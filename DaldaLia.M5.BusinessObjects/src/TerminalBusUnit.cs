/*
 * Describes one unit on a terminal bus with plain properties and no behaviour.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A unit on a central unit's terminal bus.
    /// </summary>
    public class TerminalBusUnit : BusinessObject
    {
        public int Id { get; set; }
        public int FirmwareVersion { get; set; }
        public string Name { get; set; }
        public SystemResources.Unit.ReaderPhysicalLocation ReaderPhysicalLocation { get; set; }
        /// <summary>
        /// Uses the same enum as ReaderPhysicalLocation but is a separate value, set independently
        /// of it; ReaderSlaveHasKeyboard is likewise independent.
        /// </summary>
        public SystemResources.Unit.ReaderPhysicalLocation ReaderPhysicalLocationSlave { get; set; }
        public bool ReaderSlaveHasKeyboard { get; set; }
        public SystemResources.Unit.UnitType UnitType { get; set; }
    }
}
