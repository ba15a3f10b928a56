/*
 * A central unit record; its Id keys the lookups of its sub-units and units.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A central unit.
    /// </summary>
    public class CentralUnit : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
    }
}
