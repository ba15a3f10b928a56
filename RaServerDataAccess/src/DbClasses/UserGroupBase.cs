/*
 * Holds one row that DbObjectMapper maps both ways. GroupData is a plain string, and PkGroupNumber
 * is skipped on write.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class UserGroupBase : IDbBase
    {
        public int PkGroupNumber { get; set; }

        public string GroupName { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public string GroupData { get; set; }

        public string GetPrimaryKey()
        {
            return "PkGroupNumber";
        }
    }
}
