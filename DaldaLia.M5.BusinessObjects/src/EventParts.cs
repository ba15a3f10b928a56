namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Parts of an event.
    /// </summary>
    public class EventParts : BusinessObject
    {
        public int? CardId { get; set; }
    }
}
