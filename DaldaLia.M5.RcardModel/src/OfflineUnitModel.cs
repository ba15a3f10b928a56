using static SystemResources.Unit;

namespace DaldaLia.M5.RcardModel
{
    public class OfflineUnitModel : BaseModel
    {
        /// <summary>
        /// Values of SyncStatus: 1 means in step with the system, any other value shows changes (RaODM).
        /// </summary>
        public static class SyncStatuses
        {
            public const int WaitingSync = 2;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public UnitType Type { get; set; }
        public string Position { get; set; }
        public string DomainId { get; set; }
        public int SyncStatus { get; set; }
        public string SyncTime { get; set; }
    }
}
