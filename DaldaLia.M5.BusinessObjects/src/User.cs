namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A user as the service hands it to its clients.
    /// </summary>
    public class User : BusinessObject
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
