/*
 * Request for alarm systems that combines an integer QueryId with a RequestType of Domain, All or
 * Single, and carries one or many alarm system objects.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmSystemRequest : RequestBase
    {
        /// <summary>
        /// Enum values cross the wire by member name, so both client and service must know a new
        /// member before it is sent, or deserialization fails.
        /// </summary>
        [DataContract]
        public enum AlarmSystemRequestTypes
        {
            [EnumMember]
            Domain,

            [EnumMember]
            All,

            [EnumMember]
            Single
        }

        [DataMember(IsRequired = true)]
        public int QueryId;
        [DataMember(IsRequired = true)]
        public bool IsSingleAlarmSystemRequest;
        [DataMember(IsRequired = true)]
        public AlarmSystemRequestTypes RequestType;
        [DataMember(IsRequired = true)]
        public AlarmSystemTransferObject AlarmSystemObjectToSet;
        [DataMember(IsRequired = true)]
        public AlarmSystemTransferObject[] AlarmSystemObjectsToSet;
    }
}
