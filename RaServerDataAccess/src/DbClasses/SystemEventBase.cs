/*
 * Holds values read by DbObjectMapper. Most numbers are nullable, so a null column reads as null,
 * while Number and Type read as zero. Options is an integer here, not an option list.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    internal class SystemEventBase
    {
        public int Number { get; set; }

        public int? Unit { get; set; }

        public string EventTime { get; set; }

        public int Type { get; set; }

        public int? Param1 { get; set; }

        public int? Param2 { get; set; }

        public int? Param3 { get; set; }

        public string Param4 { get; set; }

        public int? FkParam { get; set; }

        public int? RaSystem { get; set; }

        public string ParamEx { get; set; }

        public int? FkParam2 { get; set; }

        public string SignText { get; set; }

        public int? Options { get; set; }

        public string Attendance { get; set; }

    }
}
