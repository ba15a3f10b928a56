namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// The connection of a central unit to the server.
    /// </summary>
    public class CentralUnitConnection : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
