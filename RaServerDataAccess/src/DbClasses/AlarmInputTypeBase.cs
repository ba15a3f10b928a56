/*
 * Holds values read by DbObjectMapper.FromDataBaseRows, which matches columns to these properties
 * by name, ignoring case. The class lacks IDbBase, so ToRecordset cannot write it.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    using System;

    public class AlarmInputTypeBase
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public int FkConnection { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// Parsed from the column's option string on read; a null column gives an empty list.
        /// </summary>
        public ConfigurationOptionList Options { get; set; }

        public int IAlarmTypeON { get; set; }

        public int IAlarmTypeOFF { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public int RaSystem { get; set; }

        public int FkResistorLevel { get; set; }

        public byte[] RaSecurityGroups { get; set; }

    }
}
