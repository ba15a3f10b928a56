namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm section: a unit's input or output in an alarm area.
    /// </summary>
    public class AlarmSection : BusinessObject
    {
        public AlarmSectionCompositeId CompositeId { get; set; }
        public int UnitId { get; set; }
        public int AlarmAddress { get; set; }
        public int InputPortNumber { get; set; }
        public int IconId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public bool IsVirtualConnection { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public string UnitName { get; set; }
        public string UnitPosition { get; set; }
    }
}
