/*
 * Holds one row that DbObjectMapper reads and writes, with PkAttendanceArea skipped on write.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class AttendanceAreaBase : IDbBase
    {
        public int PkAttendanceArea { get; set; }

        public int FkAttendanceArea { get; set; }

        public int AttendanceAreaType { get; set; }

        public int FkOwner { get; set; }

        public int FkConNr { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// RaSystem is nullable, so a null column reads as null rather than zero.
        /// </summary>
        public int? RaSystem { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public int AllocStatus { get; set; }

        /// <summary>
        /// Options is a plain string here, so it is copied whole rather than merged like a
        /// ConfigurationOptionList.
        /// </summary>
        public string Options { get; set; }

        public int FkAlarmArea { get; set; }

        public int CardFieldNo { get; set; }

        public int ShowAsTab { get; set; }

        public int UnitState { get; set; }

        public string GetPrimaryKey()
        {
            return "PkAttendanceArea";
        }
    }
}
