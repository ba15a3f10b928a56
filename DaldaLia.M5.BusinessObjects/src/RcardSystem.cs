namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A system of the server.
    /// </summary>
    public class RcardSystem : BusinessObject
    {
        public string SystemName { get; set; }
    }
}
