namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// A change of an attendance area's counters (AttendanceEventRaised callback).
    /// </summary>
    public class RaAttendanceEvent
    {
        public int MoveZoneNumber { get; set; }
        public int BtLevelNotZero { get; set; }
        public int BtLevelHigh { get; set; }
        public int BtMaxStayTimeAlarm { get; set; }
        public int BtStoppedCount { get; set; }
        public int BtStoppedAntiPassback { get; set; }
        public int DwCount { get; set; }
        public int DwTotalInCount { get; set; }
        /// <summary>Time of the last reset, yyyyMMddHHmmss.</summary>
        public string BstrZeroTime { get; set; }
    }
}
