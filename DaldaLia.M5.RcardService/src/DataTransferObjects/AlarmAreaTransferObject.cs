/*
 * Data contract for one alarm area, holding its ids, two name strings and a nested unit object.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class AlarmAreaTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		/// <summary>
		/// IsRequired makes deserialization throw when the element is missing, but a null string is
		/// written as a nil element and still counts as present.
		/// </summary>
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public string Name2 { get; set; }
		[DataMember(IsRequired = true)] public int CentralUnitConnectionId { get; set; }
		[DataMember(IsRequired = true)] public int UnitId { get; set; }
		[DataMember(IsRequired = true)] public UnitLiteTransferObject UnitLite { get; set; }
	}
}
