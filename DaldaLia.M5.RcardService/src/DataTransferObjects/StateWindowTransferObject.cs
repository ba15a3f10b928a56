/*
 * Contract for a state window entry: key, type, name, system number, and seven generic fields, of
 * which one is bytes, five are strings and one is an int.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
	public class StateWindowTransferObject : TransferObject
	{
		[DataMember(IsRequired = true)] public int AutoPrimaryKey { get; set; }
		[DataMember(IsRequired = true)] public int Type { get; set; }
		[DataMember(IsRequired = true)] public string Name { get; set; }
		/// <summary>
		/// Field1 to Field7 are the only members marked IsRequired = false; all the others carry
		/// IsRequired = true.
		/// </summary>
		[DataMember(IsRequired = false)] public byte[] Field1 { get; set; }
		[DataMember(IsRequired = false)] public string Field2 { get; set; }
		[DataMember(IsRequired = false)] public string Field3 { get; set; }
		[DataMember(IsRequired = false)] public string Field4 { get; set; }
		[DataMember(IsRequired = false)] public string Field5 { get; set; }
		[DataMember(IsRequired = false)] public string Field6 { get; set; }
		[DataMember(IsRequired = false)] public int Field7 { get; set; }
		[DataMember(IsRequired = true)] public int RaSystem { get; set; }
	}
}
