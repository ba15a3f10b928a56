/*
 * Row-shaped contract for an alarm action text, with its key, source, connection, zone, unit and
 * I/O number, plus a name, the message text and a type code.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	public class AlarmTextTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int PkAlarmActionTextRef { get; set; }
		[DataMember(IsRequired = true)] public int FkSource { get; set; }
		[DataMember(IsRequired = true)] public int SourceTableNumber { get; set; }
		/// <summary>
		/// ActionTextType and Type are two separate integer codes, and their values are not defined
		/// in this class.
		/// </summary>
		[DataMember(IsRequired = true)] public int ActionTextType { get; set; }
		[DataMember(IsRequired = true)] public int FkConnection { get; set; }
		[DataMember(IsRequired = true)] public int FkZone { get; set; }
		[DataMember(IsRequired = true)] public int FkUnit { get; set; }
		[DataMember(IsRequired = true)] public int UnitIONumber { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		[DataMember(IsRequired = true)] public string ActionMessage { get; set; }
		[DataMember(IsRequired = true)] public int Type { get; set; }
	}
}
