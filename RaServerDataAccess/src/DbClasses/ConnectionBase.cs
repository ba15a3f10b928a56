/*
 * Holds values that DbObjectMapper reads by column name. Lacking IDbBase, it cannot be passed to
 * ToRecordset.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    using System;

    using DaldaLia.M5.LoggingContract;

    public class ConnectionBase
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        public string Cryptkey { get; set; }

        /// <summary>
        /// Parsed from the stored option string on read; a null column gives an empty list.
        /// </summary>
        public ConfigurationOptionList Options { get; set; }

        public int BaseAddress { get; set; }

        public int State { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// For byte arrays, a null column reads as null.
        /// </summary>
        public byte[] LocalUnits { get; set; }

        /// <summary>
        /// A null Created column has no default in the mapper and fails the read of the row.
        /// </summary>
        public bool Created { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public int RaSystem { get; set; }

        public int ProgLoc { get; set; }

        public string NmtKey { get; set; }

        public int NmtKeyIndex { get; set; }

        public byte[] RaSecurityGroups { get; set; }
    }
}
