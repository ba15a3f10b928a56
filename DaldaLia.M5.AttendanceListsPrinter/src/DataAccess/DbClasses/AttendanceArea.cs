/*
 * Receives rows of the attendance area list read by AttendanceAreaWorker; ObjectMapper fills each
 * property whose name matches a result column, ignoring case, and leaves the rest at their
 * defaults.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    //attendancearea
    public class AttendanceArea
    {
        /// <summary>
        /// The only non-nullable property here, so it holds 0 when no column matches it.
        /// </summary>
        public Int32 PkAttendanceArea { get; set; }
        public Int32? FkAttendanceArea { get; set; }
        public Int32? AttendanceAreaType { get; set; }
        public Int32? FkOwner { get; set; }
        public Int32? FkConNr { get; set; }
        public string Name { get; set; }
        public Int32? RaSystem { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public Int32? AllocStatus { get; set; }
        public string Options { get; set; }
        public Int32? FkAlarmArea { get; set; }
        public Int32? CardFieldNo { get; set; }
        public Int32? ShowAsTab { get; set; }
        public Int32? UnitState { get; set; }
    }
}
