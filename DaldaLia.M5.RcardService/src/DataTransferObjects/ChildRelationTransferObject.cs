/*
 * Carries a single flag telling whether an item has child items.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class ChildRelationTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public bool HasChildren { get; set; }
	}
}
