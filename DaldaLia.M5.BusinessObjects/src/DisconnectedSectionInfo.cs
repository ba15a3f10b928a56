namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm section that is not connected.
    /// </summary>
    public class DisconnectedSectionInfo : BusinessObject
    {
        public int UnitNumber { get; set; }
        public int Io { get; set; }
        public int SystemNumber { get; set; }
    }
}
