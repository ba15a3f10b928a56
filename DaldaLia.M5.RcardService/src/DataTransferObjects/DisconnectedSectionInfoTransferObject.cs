/*
 * Points at one disconnected section by unit number, I/O number and system number, all as plain
 * integers.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class DisconnectedSectionInfoTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int UnitNumber { get; set; }
		[DataMember(IsRequired = true)] public int Io { get; set; }
		[DataMember(IsRequired = true)] public int SystemNumber { get; set; }
	}
}
