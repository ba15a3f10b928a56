/*
 * Receives visitor category rows from VisitorCategoryWorker; each property is set from the result
 * column of the same name, ignoring case.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    //VisitorCategory
    class VisitorCategory
    {
        public Int32 PkVisitorCategory { get; set; }
        public string VisitorCategoryName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
    }
}
