namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm reference, as the alarm list reads it.
    /// </summary>
    public class IAlarmRefs : BusinessObject
    {
        public int PkNumber { get; set; }
        public int Type { get; set; }
        public int FkZone { get; set; }
        public int FkUnit { get; set; }
        public int UnitIONumber { get; set; }
        public int FkInOutType { get; set; }
        public int AlarmAddress { get; set; }
        public string Options { get; set; }
    }
}
