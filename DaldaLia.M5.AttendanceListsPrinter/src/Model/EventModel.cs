/*
 * Event number, parsed time and unit key; UnitId is 0 when the event had no unit.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class EventModel
    {
        public int EventId { get; set; }
        public DateTime TimeStamp { get; set; }
        public int UnitId { get; set; }
    }
}
