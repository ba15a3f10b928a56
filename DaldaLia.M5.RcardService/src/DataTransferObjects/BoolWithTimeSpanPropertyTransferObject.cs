/*
 * Like the plain boolean property contract, but adds a time span and a flag saying whether a user
 * may shorten it.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class BoolWithTimeSpanPropertyTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public bool IsActivated { get; set; }
		/// <summary>
		/// An int, not a System.TimeSpan, and its unit is not fixed by this class.
		/// </summary>
		[DataMember(IsRequired = true)] public int TimeSpan { get; set; }
		[DataMember(IsRequired = true)] public bool UserCanShortenTimeSpan { get; set; }
		[DataMember(IsRequired = true)] public bool IsAccessLevelSecurity { get; set; }
		[DataMember(IsRequired = true)] public int AccessLevel { get; set; }
	}
}
