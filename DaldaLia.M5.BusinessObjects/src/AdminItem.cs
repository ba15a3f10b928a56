namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An entry of the admin bin: a card or user (type) marked for removal, with why (code) and the names shown.
    /// </summary>
    public class AdminItem : BusinessObject
    {
        /// <summary>
        /// Why the card or user is in the bin (its code).
        /// </summary>
        public enum Action
        {
            Elapsed = 1,
            Blocked = 2,
            HasNoCard = 3
        }

        public int id { get; set; }
        public int ref_id { get; set; }
        public int code { get; set; }
        public int type { get; set; }
        public bool ignore { get; set; }
        public System.DateTime updated { get; set; }
        public string RaStamp { get; set; }
        public string CardName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DepartmentName { get; set; }
        public string GroupName { get; set; }
    }
}
