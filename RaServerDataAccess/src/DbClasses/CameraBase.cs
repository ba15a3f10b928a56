/*
 * Holds values that DbObjectMapper reads by matching column names. Without IDbBase the class has
 * no key and cannot go through ToRecordset. Options stays a raw string, and a null string column
 * reads as empty.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class CameraBase
    {
        public int PkId { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        public string IpAddress { get; set; }

        public int Port { get; set; }

        public string Options { get; set; }

        public int FkParent { get; set; }

        public string RaStamp { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public string RaSecurityField { get; set; }

        public string  CameraId { get; set; }
        public int Active { get; set; }
        public string URL { get; set; }

    }
}
