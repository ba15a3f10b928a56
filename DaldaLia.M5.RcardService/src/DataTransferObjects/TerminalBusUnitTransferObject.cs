/*
 * Describes a unit on the terminal bus: id, name, firmware version as an integer, unit type, and
 * the physical locations of its reader and its slave reader.
 */
using System.Runtime.Serialization;
using SystemResources;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class TerminalBusUnitTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public int FirmwareVersion { get; set; }
		[DataMember(IsRequired = true)] public Unit.UnitType UnitType { get; set; }
		[DataMember(IsRequired = true)] public Unit.ReaderPhysicalLocation ReaderPhysicalLocation { get; set; }
		/// <summary>
		/// The slave reader location uses the same type as the reader's own, and
		/// ReaderSlaveHasKeyboard below also describes that slave.
		/// </summary>
		[DataMember(IsRequired = true)] public Unit.ReaderPhysicalLocation ReaderPhysicalLocationSlave { get; set; }
		[DataMember(IsRequired = true)] public bool ReaderSlaveHasKeyboard { get; set; }
	}
}
