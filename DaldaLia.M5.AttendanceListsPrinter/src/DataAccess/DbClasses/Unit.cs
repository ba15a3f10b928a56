/*
 * Receives rows from UnitWorker's stored procedure, which is looked up by a single integer;
 * ObjectMapper matches each property to a result column by name, ignoring case, so renaming a
 * property silently stops it from being filled.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    class Unit
    {
        /// <summary>
        /// The only plain Int32; every other number here is Int32? so a DBNull column can be stored
        /// as null.
        /// </summary>
        public Int32 PkUnitNumber { get; set; }
        public Int32? ConNumber { get; set; }
        public string Name { get; set; }
        public Int32? BusType { get; set; }
        public string Options { get; set; }
        public Int32? Parent { get; set; }
        public string Pos { get; set; }
        public string Type { get; set; }
        public Int32? Version { get; set; }
        public Int32? State { get; set; }
        public string Information { get; set; }
        public string LastEvent { get; set; }
        public string Other { get; set; }
        public Int32? RaSystem { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public Int32? AllocStatus { get; set; }
        public string ConfigOptions { get; set; }
        public string EventOptions { get; set; }
        public string EventInfoText { get; set; }
        public string FkRemoteObjectActivate { get; set; }
        public string FkRemoteObjectAccessOne { get; set; }
        public string FkRemoteObjectAccessTwo { get; set; }
        public Int32? FkPhoneUnit { get; set; }
        public Int32? IAlarmRefsOK { get; set; }
        public string PortInfo { get; set; }
        /// <summary>
        /// Takes the column's raw value, so that column has to yield a byte array.
        /// </summary>
        public byte[] RaSecurityGroups { get; set; }
        public string ReaderConfig { get; set; }
        public Int32? OpcNodeId { get; set; }
    }
}
