/*
 * Carries one zone: a number, two name strings and an owner number.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class ZoneTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Number { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Name2 { get; set; }

        /// <summary>
        /// Owner is an int rather than an embedded object, so only the number travels.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Owner { get; set; }
    }

}
