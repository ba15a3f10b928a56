/*
 * Receives rows of the Events table that SystemEventWorker reads with SELECT *; each column is
 * copied into the property of the same name, ignoring case.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    //Events
    class SystemEvent
    {
        public Int32 Number { get; set; }
        public Int32? Unit { get; set; }
        public string EventTime { get; set; }
        /// <summary>
        /// The column SystemEventWorker filters on, keeping only values 5 and 6.
        /// </summary>
        public Int32 Type { get; set; }
        public Int32? Param1 { get; set; }
        public Int32? Param2 { get; set; }
        public Int32? Param3 { get; set; }
        public string Param4 { get; set; }
        public Int32? FkParam { get; set; }
        public Int32? RaSystem { get; set; }
        public string ParamEx { get; set; }
        public Int32? FkParam2 { get; set; }
        public string SignText { get; set; }
        public Int32? Options { get; set; }
        public string Attendance { get; set; }
    }
}
