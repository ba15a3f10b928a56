/*
 * Wraps a single integer angle so it can travel as its own data contract.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class AnglePropertyTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Angle { get; set; }
	}
}
