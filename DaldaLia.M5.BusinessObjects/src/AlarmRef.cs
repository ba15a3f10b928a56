namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// The reference of an alarm area to a unit's input or output.
    /// </summary>
    public class AlarmRef : BusinessObject
    {
        public int Id { get; set; }
        public int AlarmAddress { get; set; }
        public int AlarmAreaId { get; set; }
        public int UnitId { get; set; }
        public int UnitInputOutputNumber { get; set; }
        public int UnitInputOutputNumberTypeId { get; set; }
        public SystemResources.Unit.InputOutputType Type { get; set; }
    }
}
