/*
 * Identifies a central unit connection by its integer id and display name; other contracts here
 * either nest it or refer to its id.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class CentralUnitConnectionTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
	}
}
