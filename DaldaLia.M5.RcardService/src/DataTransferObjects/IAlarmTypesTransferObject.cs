/*
 * Describes one alarm type: number, connection, type code, system number, group name, priority,
 * name and attached sound data.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class IAlarmTypesTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public int Number { get; set; }
        [DataMember(IsRequired = true)] public int FkConnection { get; set; }
        [DataMember(IsRequired = true)] public int Type { get; set; }
        [DataMember(IsRequired = true)] public int RaSystem { get; set; }
        [DataMember(IsRequired = true)] public string AlarmGroupName { get; set; }
        [DataMember(IsRequired = true)] public int AlarmPriority { get; set; }
        [DataMember(IsRequired = true)] public string Name { get; set; }
        /// <summary>
        /// The whole sound payload is held as raw bytes inside each object, so every transfer of
        /// this type carries it.
        /// </summary>
        [DataMember(IsRequired = true)] public byte[] WavData { get; set; }
    }
}
