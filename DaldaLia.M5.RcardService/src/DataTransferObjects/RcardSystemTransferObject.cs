/*
 * Holds just a system name.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    [DataContract]
    public class RcardSystemTransferObject : TransferObject
    {
        /// <summary>
        /// Not marked IsRequired, so a message without it deserializes with SystemName left null.
        /// </summary>
        [DataMember] public string SystemName { get; set; }
    }
}
