/*
 * Holds one attendance area: its id, name, attendees and a flag for having no connection to the
 * system.
 */
using System.Collections.Generic;

namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class AttendanceAreaModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public List<AttendeeModel> Attendees { get; set; }

        public bool NoConnectionToSystem { get; set; }

        public AttendanceAreaModel()
        {
            // Attendees starts as an empty list, so it can be added to right away.
            Attendees = new List<AttendeeModel>();
        }
    }
}
