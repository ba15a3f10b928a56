namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    /// <summary>
    /// A row of the admin bin or of a search for its candidates: the card or user (Type) with the names shown.
    /// </summary>
    public class AdminBinBase
    {
        public int id { get; set; }

        public int ref_id { get; set; }

        public int Code { get; set; }

        public int Type { get; set; }

        public bool ignore { get; set; }

        public string Name { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DepartmentName { get; set; }

        public string GroupName { get; set; }
    }
}
