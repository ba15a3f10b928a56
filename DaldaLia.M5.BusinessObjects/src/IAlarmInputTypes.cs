namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm input type, as the alarm list reads it.
    /// </summary>
    public class IAlarmInputTypes : BusinessObject
    {
        public int Number { get; set; }
        public int FkConnection { get; set; }
        public int Type { get; set; }
        public int IAlarmTypeON { get; set; }
        public int IAlarmTypeOFF { get; set; }
        public int RaSystem { get; set; }
        public int FkResistorLevel { get; set; }
        public string Name { get; set; }
        public string Options { get; set; }
    }
}
