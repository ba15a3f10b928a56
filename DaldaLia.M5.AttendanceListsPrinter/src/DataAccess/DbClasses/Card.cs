/*
 * Receives card rows from the three CardWorker stored procedures; ObjectMapper copies each result
 * column into the property with the same name, ignoring case, and renaming a property stops it
 * from being filled. Properties typed Int32? take null when the column holds DBNull, while
 * PkCardCounter and FkBookCardGroup, being plain Int32, stay 0 when no column matches. The mapper
 * never converts types, so each column must already yield the property's type.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses
{
    //Card
    class Card
    {
        public Int32 PkCardCounter { get; set; }
        public Int32? FkUserNumber { get; set; }
        public string Name { get; set; }
        public Int32? Type { get; set; }
        public Int32? ParentCard { get; set; }
        public string CardIdentity { get; set; }
        public Int32? Blocked { get; set; }
        public string PinCode { get; set; }
        public Int32? PinCodeType { get; set; }
        /// <summary>
        /// StartDate and EndDate are declared as strings, so the columns must yield strings and any
        /// parsing is left to callers.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string FkAccessGroups { get; set; }
        public string AlarmOff { get; set; }
        public string AlarmOn { get; set; }
        public Int32? CardOnly { get; set; }
        public Int32? PinCodeOnly { get; set; }
        public Int32? TwoCardAccess1 { get; set; }
        public Int32? TwoCardAccess2 { get; set; }
        public Int32? Vacation { get; set; }
        public Int32? PassCount { get; set; }
        public Int32? PassAccessGroup { get; set; }
        public Int32? TimeCode { get; set; }
        public Int32? TimeCodeType { get; set; }
        public Int32? TimeLimit { get; set; }
        public string UserText { get; set; }
        public Int32? PassCountUpdate { get; set; }
        public Int32? TimeLimitUpdate { get; set; }
        public string TimeBookings { get; set; }
        public string DatePeriods { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public Int32? AllocStatus { get; set; }
        public string RCleanID { get; set; }
        public string RCleanORG { get; set; }
        public string RCleanAccessgroups { get; set; }
        /// <summary>
        /// Plain Int32 unlike its neighbours, so it cannot hold null and reads 0 if the column is
        /// absent.
        /// </summary>
        public Int32 FkBookCardGroup { get; set; }
        public string RaPkExternal { get; set; }
        public string PathPhotoFile { get; set; }
        public string PathLayoutFile { get; set; }
        public string PhoneShort { get; set; }
        public Int32? PhoneDomain { get; set; }
        public string PhoneTele { get; set; }
        public string PhoneTeleAll { get; set; }
        public Int32? PhoneUseExternal { get; set; }
        /// <summary>
        /// Takes the column's raw value, so that column must yield a byte array; a value of another
        /// runtime type makes the reflective set throw.
        /// </summary>
        public byte[] RaSecurityGroups { get; set; }
        public Int32? Disability { get; set; }
        public Int32? BlockRegInfo { get; set; }
        public string FieldEx1 { get; set; }
        public string FieldEx2 { get; set; }
        public Int32? FkVisitor { get; set; }
        public string FkAccessGroupsVisitor { get; set; }
        public byte[] CardIdentityRaw { get; set; }
    }
}
