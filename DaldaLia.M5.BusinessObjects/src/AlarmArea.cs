namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm area (zone) of a central unit connection.
    /// </summary>
    public class AlarmArea : BusinessObject
    {
        public AlarmArea()
        {
        }

        public AlarmArea(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public UnitLite UnitLite { get; set; }
    }
}
