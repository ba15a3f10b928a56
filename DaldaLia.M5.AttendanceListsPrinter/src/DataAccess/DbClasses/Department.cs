/*
 * Receives department rows from DepartmentWorker; properties are filled by case-insensitive name
 * match against result columns, and unmatched properties keep their defaults.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{

    //Department
    class Department
    {
        public Int32 PkDepartmentNumber { get; set; }
        public string DepartmentName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string DepartmentData { get; set; }
    }
}
