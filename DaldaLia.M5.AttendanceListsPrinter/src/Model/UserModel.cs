/*
 * Employee details copied from a server user row, plus a department and a group looked up by key.
 * Each reference stays null when its key is zero or no matching row exists. Fax, PhoneHome and
 * PhoneMobile hold the row's Phone1, Phone2 and Phone3.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class UserModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DepartmentModel Department { get; set; }
        public int PhoneInternalNumber { get; set; }
        public string PhoneInternalText { get; set; }
        public string PhoneHome { get; set; }
        public string PhoneMobile { get; set; }
        public int EmploymentNumber { get; set; }
        public string EmploymentText { get; set; }
        public UserGroupModel Group { get; set; }
        public string MailingAddress { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Fax { get; set; }
        public string EmailAddress { get; set; }
    }
}
