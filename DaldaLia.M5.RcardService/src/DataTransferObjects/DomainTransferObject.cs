/*
 * Minimal id-and-name pair describing a domain.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class DomainTransferObject : TransferObject {
		/// <summary>
		/// Here the attributes sit on their own lines, but they mean the same as the inline form
		/// used elsewhere.
		/// </summary>
		[DataMember(IsRequired = true)]
		public int Id { get; set; }
		[DataMember(IsRequired = true)]
		public string Name { get; set; }
	}
}
