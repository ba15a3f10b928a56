/*
 * Describes an alarm system by id and name, with its connection given both as ConnectionId and as
 * a nested connection object.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class AlarmSystemTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public int ConnectionId { get; set; }
		[DataMember(IsRequired = true)] public CentralUnitConnectionTransferObject CentralUnitConnection { get; set; }
	}
}
