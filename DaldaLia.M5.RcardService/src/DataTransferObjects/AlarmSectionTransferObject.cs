/*
 * Data contract for one alarm section: its composite key, display data such as name, type name and
 * icon id, and the unit and connection it belongs to.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class AlarmSectionTransferObject : TransferObject {
		/// <summary>
		/// The key carries its own UnitId, so a section holds the unit id twice, and nothing in
		/// this class keeps the two equal.
		/// </summary>
		[DataMember(IsRequired = true)] public AlarmSectionCompositeIdTransferObject CompositeId { get; set; }
		[DataMember(IsRequired = true)] public int UnitId { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public int AlarmAddress { get; set; }
		[DataMember(IsRequired = true)] public int InputPortNumber { get; set; }
		[DataMember(IsRequired = true)] public bool IsVirtualConnection { get; set; }
		[DataMember(IsRequired = true)] public int IconId { get; set; }
		[DataMember(IsRequired = true)] public string TypeName { get; set; }
		[DataMember(IsRequired = true)] public int CentralUnitConnectionId { get; set; }
		[DataMember(IsRequired = true)] public string UnitName { get; set; }
		[DataMember(IsRequired = true)] public string UnitPosition { get; set; }
	}
}
