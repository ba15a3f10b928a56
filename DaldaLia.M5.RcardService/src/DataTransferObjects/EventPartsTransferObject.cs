/*
 * Carries one optional card id, which is null when there is no card.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
	public class EventPartsTransferObject : TransferObject
	{
		[DataMember(IsRequired = true)] public int? CardId { get; set; }
	}
}
