namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Identifies an alarm section: its area, unit and the unit's input or output.
    /// </summary>
    public class AlarmSectionCompositeId : BusinessObject
    {
        public int AlarmAreaId { get; set; }
        public int UnitId { get; set; }
        public int UnitInputOutputNumber { get; set; }
        public SystemResources.Unit.InputOutputType InputOrOutput { get; set; }
    }
}
