/*
 * Holds one row that DbObjectMapper maps both ways. DepartmentData is a plain string, and
 * PkDepartmentNumber is never written back.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DepartmentBase : IDbBase
    {
        public int PkDepartmentNumber { get; set; }

        public string DepartmentName { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public string DepartmentData { get; set; }

        public string GetPrimaryKey()
        {
            return "PkDepartmentNumber";
        }
    }
}
