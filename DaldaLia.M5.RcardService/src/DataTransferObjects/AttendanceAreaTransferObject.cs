/*
 * Data contract for one attendance area: ids, two names, owning unit and connection ids, and the
 * id of its parent area.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class AttendanceAreaTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public string Name2 { get; set; }
		[DataMember(IsRequired = true)] public int UnitId { get; set; }
		[DataMember(IsRequired = true)] public int CentralUnitConnectionId { get; set; }
		/// <summary>
		/// Only the parent's id is carried, not a nested parent object.
		/// </summary>
		[DataMember(IsRequired = true)] public int ParentAttendanceAreaId { get; set; }
	}
}
