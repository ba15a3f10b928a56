/*
 * Holds one alarm zone's number, owner and two names as plain properties, with no behaviour.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An alarm zone.
    /// </summary>
    public class Zone : BusinessObject
    {
        public int Number { get; set; }
        public int Owner { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
    }
}
