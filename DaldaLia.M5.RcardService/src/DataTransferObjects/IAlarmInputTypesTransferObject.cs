/*
 * Describes one alarm input type: number, name, connection, type code, options text, the alarm
 * types for on and off, system number and resistor level reference.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class IAlarmInputTypesTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public int Number { get; set; }
        [DataMember(IsRequired = true)] public string Name { get; set; }
        [DataMember(IsRequired = true)] public int FkConnection { get; set; }
        [DataMember(IsRequired = true)] public int Type { get; set; }
        [DataMember(IsRequired = true)] public string Options { get; set; }
        /// <summary>
        /// The on and off types are two separate integers, and nothing here requires them to
        /// differ.
        /// </summary>
        [DataMember(IsRequired = true)] public int IAlarmTypeON { get; set; }
        [DataMember(IsRequired = true)] public int IAlarmTypeOFF { get; set; }
        [DataMember(IsRequired = true)] public int RaSystem { get; set; }
        [DataMember(IsRequired = true)] public int FkResistorLevel { get; set; }
    }
}
