namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// The relation of a converted drawing to a unit; the flags are 0 or 1.
    /// </summary>
    public class DrawingConvertedUnitRelation : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingConvertedId { get; set; }
        public int DrawingUnitRelationId { get; set; }
        public int UnitId { get; set; }
        public int BringToFrontOnAlarm { get; set; }
        public int IsDefaultDrawing { get; set; }
        public int IsEvacuationPlan { get; set; }
        public int IsLogonRequired { get; set; }
        public int IsPublicAlarmZonePlan { get; set; }
        public int IsPublicDoorStatePlan { get; set; }
    }
}
