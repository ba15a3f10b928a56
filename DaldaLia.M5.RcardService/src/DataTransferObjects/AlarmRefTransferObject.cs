/*
 * Links an alarm record by id to a unit and to an alarm area, each held only as an integer id.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	public class AlarmRefTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public int UnitId { get; set; }
		[DataMember(IsRequired = true)] public int AlarmAreaId { get; set; }
	}
}
