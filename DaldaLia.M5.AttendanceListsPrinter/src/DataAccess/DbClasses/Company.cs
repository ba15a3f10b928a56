/*
 * Receives company rows read by CompanyWorker; ObjectMapper fills each property whose name matches
 * a result column, ignoring case.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{

    //Company
    class Company
    {
        public Int32 PkCompany { get; set; }
        public string CompanyName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
    }
}
