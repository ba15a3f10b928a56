/*
 * Holds one row that DbObjectMapper reads and writes by matching property names to columns. Most
 * values are plain strings and integers, so on read a null column becomes an empty string or zero.
 * On write, a null string is stored as DBNull.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class CardsBase : IDbBase
    {
        #region IDataEntryBase Members

        public int PkCardCounter { get; set; }

        public int FkUserNumber { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        public int ParentCard { get; set; }

        public string CardIdentity { get; set; }

        public int Blocked { get; set; }

        public string PinCode { get; set; }

        public int PinCodeType { get; set; }

        /// <summary>
        /// Dates are held as strings and pass through the mapper unconverted.
        /// </summary>
        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string FkAccessGroups { get; set; }

        public string AlarmOff { get; set; }

        public string AlarmOn { get; set; }

        public int CardOnly { get; set; }

        public int PinCodeOnly { get; set; }

        public int TwoCardAccess1 { get; set; }

        public int TwoCardAccess2 { get; set; }

        public int Vacation { get; set; }

        public int PassCount { get; set; }

        public int PassAccessGroup { get; set; }

        public int TimeCode { get; set; }

        public int TimeCodeType { get; set; }

        public int TimeLimit { get; set; }

        public string UserText { get; set; }

        public int PassCountUpdate { get; set; }

        public int TimeLimitUpdate { get; set; }

        public string TimeBookings { get; set; }

        public string DatePeriods { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public int AllocStatus { get; set; }

        public string RCleanID { get; set; }

        public string RCleanORG { get; set; }

        public string RCleanAccessgroups { get; set; }

        public int FkBookCardGroup { get; set; }

        public string RaPkExternal { get; set; }

        public string PathPhotoFile { get; set; }

        public string PathLayoutFile { get; set; }

        public string PhoneShort { get; set; }

        public int PhoneDomain { get; set; }

        public string PhoneTele { get; set; }

        public string PhoneTeleAll { get; set; }

        public int PhoneUseExternal { get; set; }

        public int Disability { get; set; }

        public int BlockRegInfo { get; set; }

        public string FieldEx1 { get; set; }

        public string FieldEx2 { get; set; }

        public int FkVisitor { get; set; }

        public string FkAccessGroupsVisitor { get; set; }

        /// <summary>
        /// A null column reads as null here, and a null value is written back as DBNull.
        /// </summary>
        public byte[] CardIdentityRaw { get; set; }

        /// <summary>
        /// ToRecordset matches this name exactly against property names and never writes
        /// PkCardCounter to the recordset.
        /// </summary>
        public string GetPrimaryKey()
        {
            return "PkCardCounter";
        }

        #endregion
    }
}
