namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm type, as the alarm list reads it.
    /// </summary>
    public class IAlarmTypes : BusinessObject
    {
        public int Number { get; set; }
        public int FkConnection { get; set; }
        public int Type { get; set; }
        public int RaSystem { get; set; }
        public int AlarmPriority { get; set; }
        public string Name { get; set; }
        public string AlarmGroupName { get; set; }
        public byte[] WavData { get; set; }
    }
}
