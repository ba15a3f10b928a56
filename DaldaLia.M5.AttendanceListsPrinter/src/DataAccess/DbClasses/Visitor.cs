/*
 * Receives visitor rows from VisitorWorker; ObjectMapper fills each property whose name matches a
 * result column, ignoring case, and leaves the rest unset.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    //Visitors
    class Visitor
    {
        public Int32 PkVisitor { get; set; }
        /// <summary>
        /// Holds only a number; this class loads no related Company object.
        /// </summary>
        public Int32? Company { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Int32? VisitorCategory { get; set; }
        public Int32? FkUser { get; set; }
        public Int32? State { get; set; }
        public string Extra { get; set; }
        public string CardId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public Int32? FkFolder { get; set; }
        public Int32? AGStart { get; set; }
        public string AGAccess { get; set; }
        public Int32? AGEnd { get; set; }
        public Int32? UseCard { get; set; }
        public string CardPIN { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// CheckInTime, CheckOutTime and RegisterTime are strings; the mapper never converts, so
        /// those columns must already yield strings.
        /// </summary>
        public string CheckInTime { get; set; }
        public string CheckOutTime { get; set; }
        public string RegisterTime { get; set; }
        public string Options { get; set; }
    }
}
