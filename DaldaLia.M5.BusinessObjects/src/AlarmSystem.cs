namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm system of a central unit connection.
    /// </summary>
    public class AlarmSystem : BusinessObject
    {
        public int Id { get; set; }
        public int ConnectionId { get; set; }
        public string Name { get; set; }
        public CentralUnitConnection CentralUnitConnection { get; set; }
    }
}
