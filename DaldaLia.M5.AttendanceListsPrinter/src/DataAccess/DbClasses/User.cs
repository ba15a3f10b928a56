/*
 * Receives user rows read by UserWorker; ObjectMapper copies each result column into the property
 * of the same name, ignoring case, and leaves properties with no matching column at their
 * defaults.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    class User
    {
        public Int32 PkUserNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Phone3 { get; set; }
        /// <summary>
        /// Unlike most DbClasses, every numeric property here is a plain Int32 or Double, so none
        /// can hold null and a property with no matching column reads 0.
        /// </summary>
        public Int32 PhoneConnectionNumber { get; set; }
        public string PhoneConnectionText { get; set; }
        public string PathPhotoFile { get; set; }
        /// <summary>
        /// Photo and RaSecurityGroups take the column value as is, so those columns must yield byte
        /// arrays or the reflective set throws.
        /// </summary>
        public byte[] Photo { get; set; }
        public string Email { get; set; }
        public Int32 EmploymentNumber { get; set; }
        public string EmploymentText { get; set; }
        public Int32 FkDepartment { get; set; }
        public Int32 FkUserGroup { get; set; }
        public string Extra { get; set; }
        public Int32 CardAmount { get; set; }
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
        public string CustomField4 { get; set; }
        public string CustomField5 { get; set; }
        public Int32 RaFkAdminNumber { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public string RaPkExternal { get; set; }
        public Int32 Type { get; set; }
        public string WebPassword { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public Int32 FkDEBPriceList { get; set; }
        /// <summary>
        /// Double, so the column must yield a Double; the mapper does no numeric conversion.
        /// </summary>
        public Double DebFreeSum { get; set; }
        public Int32 FkFloor { get; set; }
        public Int32 FkFolder { get; set; }
        public Int32 IsPOC { get; set; }
        public Int32 WebAccess { get; set; }
    }
}
