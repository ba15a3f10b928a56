/*
 * Holds one row that DbObjectMapper reads and writes. On write, Number is skipped as the key, and
 * Options is merged into the options already stored in the recordset.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    using System;

    public class AlarmOutputTypeBase : IDbBase
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public int FkConnection { get; set; }

        public int Type { get; set; }

        public ConfigurationOptionList Options { get; set; }

        public int IAlarmType1 { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public int RaSystem { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public string GetPrimaryKey()
        {
            return "Number";
        }
    }
}
