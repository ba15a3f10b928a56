/*
 * Carries one offline unit's identity, address, domain, name, position and synchronisation state
 * as plain properties; Type can be compared with the UnitType constants in OfflineUnitType.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An offline unit (lock).
    /// </summary>
    public class OfflineUnit : BusinessObject
    {
        public int Id { get; set; }
        public int Address { get; set; }
        public int DomainId { get; set; }
        public int SyncStatus { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public string SyncTime { get; set; }
        public SystemResources.Unit.UnitType Type { get; set; }
    }
}
