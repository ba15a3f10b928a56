/*
 * Carries one alarm section in the service contract: ids, section number, name, device address,
 * controller type, alarm mask and owning area. All of these are required data members, so a
 * payload missing any of them fails to deserialize. The known-type entry lets a
 * DrawingAlarmSectionTransferObject be resolved where this contract is serialized, and that
 * drawing type embeds an instance of this class in full.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;

// ReSharper disable once CheckNamespace
namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// also know as sensor group
    /// </summary>
    [DataContract]
    [KnownType(typeof(DrawingAlarmSectionTransferObject))]
    public class AlarmSectionTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public int DomainId { get; set; }

        [DataMember(IsRequired = true)]
        public int SystemId { get; set; }

        [DataMember(IsRequired = true)]
        public int SectionNumber { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string DeviceAddress { get; set; }

        [DataMember(IsRequired = true)]
        public int ControllerType { get; set; }

        /// <summary>
        /// Alarms type
        /// </summary>
        [DataMember(IsRequired = true)]
        public int AlarmsMask { get; set; }

        [DataMember(IsRequired = true)]
        public int AreaId { get; set; }

        [DataMember(IsRequired = true)]
        public int AreaPkNumber { get; set; }

        /// <summary>
        /// Carried as an int rather than a bool, so any integer value passes through unchanged.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeleteSectionAfterAlarm { get; set; }

    }

}
