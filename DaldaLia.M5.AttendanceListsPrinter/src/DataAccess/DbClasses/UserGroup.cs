/*
 * Receives user group rows from UserGroupWorker; each property is filled from the result column
 * with the same name, compared without regard to case.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    //UserGroup
    class UserGroup
    {
        public Int32 PkGroupNumber { get; set; }
        public string GroupName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string GroupData { get; set; }
    }
}
