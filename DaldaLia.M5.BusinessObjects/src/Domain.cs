namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A domain (system) of the server.
    /// </summary>
    public class Domain : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
