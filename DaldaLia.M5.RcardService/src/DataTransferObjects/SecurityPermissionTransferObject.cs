/*
 * States, for one application feature and one table, whether create, read, update and delete are
 * each allowed.
 */
using System.Runtime.Serialization;
using SystemResources;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class SecurityPermissionTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public ApplicationFeature Feature { get; set; }
		[DataMember(IsRequired = true)] public RaTable Table { get; set; }
		/// <summary>
		/// These are four independent flags, so any mix of them can be sent, such as read without
		/// update.
		/// </summary>
		[DataMember(IsRequired = true)] public bool CanCreate { get; set; }
		[DataMember(IsRequired = true)] public bool CanRead { get; set; }
		[DataMember(IsRequired = true)] public bool CanUpdate { get; set; }
		[DataMember(IsRequired = true)] public bool CanDelete { get; set; }
	}
}
