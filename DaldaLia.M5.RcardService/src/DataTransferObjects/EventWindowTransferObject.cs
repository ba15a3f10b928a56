/*
 * Contract for an event window's settings: key, name, type, behavior and and/or codes, a bit mask,
 * an admin reference and whether it shows as a tab.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class EventWindowTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public int PkEventWindow { get; set; }
        [DataMember(IsRequired = true)] public string EventWindowName { get; set; }
        [DataMember(IsRequired = true)] public int EventWindowType { get; set; }
        [DataMember(IsRequired = true)] public int Behavior { get; set; }
        [DataMember(IsRequired = true)] public int AndOr { get; set; }
        [DataMember(IsRequired = true)] public int PkEventWindowAdminRef { get; set; }
        [DataMember(IsRequired = true)] public int BitMask { get; set; }
        /// <summary>
        /// An int, not a bool, so values other than 0 and 1 pass through unchanged.
        /// </summary>
        [DataMember(IsRequired = true)] public int ShowAsTab { get; set; }
    }
}
