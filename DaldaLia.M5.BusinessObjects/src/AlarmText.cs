/*
 * Plain data holder for an alarm source's action text and the connection, zone, unit and I/O it
 * refers to; it adds no validation or logic.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An action text of an alarm source.
    /// </summary>
    public class AlarmText : BusinessObject
    {
        public int PkAlarmActionTextRef { get; set; }
        public int FkSource { get; set; }
        public int SourceTableNumber { get; set; }
        public int ActionTextType { get; set; }
        public int Type { get; set; }
        public int FkConnection { get; set; }
        public int FkZone { get; set; }
        public int FkUnit { get; set; }
        public int UnitIONumber { get; set; }
        public string Name { get; set; }
        public string ActionMessage { get; set; }
    }
}
