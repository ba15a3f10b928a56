
/*
 * Ties a drawing to a unit, typed by the UnitType enum, with flags for how the drawing is used.
 * The properties are automatic and raise no change events.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingUnitRelationModel : BaseModel
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public int UnitId { get; set; }
        public SystemResources.Unit.UnitType DrawingUnitRelationType { get; set; }
        public bool IsDefaultDrawing { get; set; }
        public bool IsEvacuationPlan { get; set; }
        public bool BringToFrontOnAlarm { get; set; }
        public bool IsLogonRequired { get; set; }
        public bool IsPublicDoorStatePlan { get; set; }
        public bool IsPublicAlarmZonePlan { get; set; }
    }
}
