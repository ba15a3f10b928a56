/*
 * Holds one row that DbObjectMapper maps both ways. Options is parsed into a list on read. On
 * write it is merged into the recordset's stored options, keeping any options the list lacks.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingAttendanceAreaBase : IDbBase
    {
        public int PkDrawingAttendanceArea { get; set; }

        public int FkDrawing { get; set; }

        public int FkAttendanceAreas { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ConfigurationOptionList Options { get; set; }

        public string RaStamp { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public string RaSecurityField { get; set; }

        public string GetPrimaryKey()
        {
            return "PkDrawingAttendanceArea";
        }
    }
}
