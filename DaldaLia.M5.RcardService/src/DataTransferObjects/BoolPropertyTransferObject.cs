/*
 * Carries an on/off setting, whether access-level security applies, and the access level number
 * that goes with it.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class BoolPropertyTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public bool IsActivated { get; set; }
		[DataMember(IsRequired = true)] public bool IsAccessLevelSecurity { get; set; }
		[DataMember(IsRequired = true)] public int AccessLevel { get; set; }
	}
}
