/*
 * Holds values read by DbObjectMapper; it lacks IDbBase, so ToRecordset cannot take it. Options is
 * parsed into a list, while Type, Pos and UnitSyncTime stay strings.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class OfflineUnitBase
    {
        public int PkOfflineUnit { get; set; }

        public int RaSystem { get; set; }

        public string Pos { get; set; }

        public string Name { get; set; }

        public int Address { get; set; }

        public string Type { get; set; }

        public ConfigurationOptionList Options { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public int UnitSyncStatus { get; set; }

        public string UnitSyncTime { get; set; }
    }
}
