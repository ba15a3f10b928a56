/*
 * Key for an alarm section, made of an alarm area id, a unit id, an input-or-output kind and that
 * unit's input/output number.
 */
using System.Runtime.Serialization;
using SystemResources;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class AlarmSectionCompositeIdTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int AlarmAreaId { get; set; }
		[DataMember(IsRequired = true)] public Unit.InputOutputType InputOrOutput { get; set; }
		[DataMember(IsRequired = true)] public int UnitId { get; set; }
		[DataMember(IsRequired = true)] public int UnitInputOutputNumber { get; set; }
	}
}
