/*
 * A database row of one user: personal and contact details, a photo both as a file path and as
 * bytes, links to department, group, floor and folder, five free custom fields, web login data and
 * Ra bookkeeping fields such as RaStamp. GetPrimaryKey names PkUserNumber as the row's key.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class UsersBase : IDbBase
    {
        public int PkUserNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string Phone1 { get; set; }

        public string Phone2 { get; set; }

        public string Phone3 { get; set; }

        public int PhoneConnectionNumber { get; set; }

        public string PhoneConnectionText { get; set; }

        public string PathPhotoFile { get; set; }

        /// <summary>
        /// Photo holds image bytes next to PathPhotoFile; nothing in this class keeps the two in
        /// step.
        /// </summary>
        public byte[] Photo { get; set; }

        public string Email { get; set; }

        public int EmploymentNumber { get; set; }

        public string EmploymentText { get; set; }

        public int FkDepartment { get; set; }

        public int FkUserGroup { get; set; }

        public string Extra { get; set; }

        public int CardAmount { get; set; }

        public string CustomField1 { get; set; }

        public string CustomField2 { get; set; }

        public string CustomField3 { get; set; }

        public string CustomField4 { get; set; }

        public string CustomField5 { get; set; }

        public int RaFkAdminNumber { get; set; }

        public string RaStamp { get; set; }

        public string RaSecurityField { get; set; }

        public string RaPkExternal { get; set; }

        public int Type { get; set; }

        public string WebPassword { get; set; }

        /// <summary>
        /// Kept as raw bytes; this class neither reads nor builds them.
        /// </summary>
        public byte[] RaSecurityGroups { get; set; }

        public int FkDEBPriceList { get; set; }

        public double DebFreeSum { get; set; }

        public int FkFloor { get; set; }

        public int FkFolder { get; set; }

        /// <summary>
        /// IsPOC and WebAccess are held as int, not bool, so any integer can be stored.
        /// </summary>
        public int IsPOC { get; set; }

        public int WebAccess { get; set; }

        public string GetPrimaryKey()
        {
            return "PkUserNumber";
        }
    }
}
