namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A drawing converted for another system.
    /// </summary>
    public class DrawingConverted : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public byte[] DrawingData { get; set; }
        public string DrawingName { get; set; }
        public SystemResources.DataFormatType DrawingType { get; set; }
    }
}
