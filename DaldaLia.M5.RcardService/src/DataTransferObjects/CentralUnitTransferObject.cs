/*
 * Describes a central unit by id and name, with its position held as free text.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class CentralUnitTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public string Position { get; set; }
	}
}
