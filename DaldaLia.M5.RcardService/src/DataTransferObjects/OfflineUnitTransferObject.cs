/*
 * Carries one offline unit's id, name, address, type, position, domain and sync state, all as
 * required members.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    [DataContract]
    public class OfflineUnitTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Address { get; set; }

        [DataMember(IsRequired = true)]
        public SystemResources.Unit.UnitType Type { get; set; }

        [DataMember(IsRequired = true)]
        public string Position { get; set; }

        /// <summary>
        /// DomainId is a string here, while AlarmSectionTransferObject and UnitTransferObject hold
        /// it as an int, so values need converting when they move between these contracts.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string DomainId { get; set; }

        [DataMember(IsRequired = true)]
        public int SyncStatus { get; set; }

        /// <summary>
        /// SyncTime is plain text, so its format is set by whoever fills it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string SyncTime { get; set; }
    }

}
