namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// A state change of an alarm area (AlarmAreaRaised callback).
    /// </summary>
    public class RaAlarmAreaEvent
    {
        public int ZoneNumber { get; set; }
        public int AlarmAreaState { get; set; }
        public int AlarmStateParams { get; set; }
        public int ArmingError { get; set; }
        public int DepZoneNr { get; set; }
        public int AlarmOnOptions { get; set; }
    }
}
