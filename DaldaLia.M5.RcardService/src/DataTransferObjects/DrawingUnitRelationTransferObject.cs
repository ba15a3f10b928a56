/*
 * Links a drawing to a unit by id and says how the drawing is used for that unit: as the default
 * drawing or an evacuation plan, whether it is raised on alarm, whether login is needed, and
 * whether it is a public door-state or alarm-zone plan.
 */
using System.Runtime.Serialization;
using SystemResources;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class DrawingUnitRelationTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public int Id { get; set; }
		[DataMember(IsRequired = true)] public int DrawingId { get; set; }
		[DataMember(IsRequired = true)] public int UnitId { get; set; }
		[DataMember(IsRequired = true)] public SystemResources.Unit.UnitType DrawingUnitRelationType { get; set; }
		/// <summary>
		/// Each flag is independent, and nothing here stops several of them, or none, from being
		/// set together.
		/// </summary>
		[DataMember(IsRequired = true)] public bool IsDefaultDrawing { get; set; }
		[DataMember(IsRequired = true)] public bool IsEvacuationPlan { get; set; }
		[DataMember(IsRequired = true)] public bool BringToFrontOnAlarm { get; set; }
		[DataMember(IsRequired = true)] public bool IsLogonRequired { get; set; }
		[DataMember(IsRequired = true)] public bool IsPublicDoorStatePlan { get; set; }
		[DataMember(IsRequired = true)] public bool IsPublicAlarmZonePlan { get; set; }
	}
}
