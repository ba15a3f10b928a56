namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A central unit connection as the system tree shows it.
    /// </summary>
    public class Connection : BusinessObject
    {
        public int Id { get; set; }
        public int SystemId { get; set; }
        public string Name { get; set; }
    }
}
