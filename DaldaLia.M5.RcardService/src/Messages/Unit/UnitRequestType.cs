/*
 * Scope of a unit query. Implicit values run 0 to 5 in declaration order, so an unset field means
 * Domain.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.Messages.Unit
{
	[DataContract]
	public enum UnitRequestType
	{
		[EnumMember]
		Domain,
		[EnumMember]
		All,
		[EnumMember]
		Single,
		[EnumMember]
		Child,
		[EnumMember]
		CentralUnitConnection,
		[EnumMember]
		SupportsDrawing
	}
}
