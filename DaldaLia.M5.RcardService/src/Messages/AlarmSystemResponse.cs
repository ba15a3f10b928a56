/*
 * Response with one alarm system, an array of alarm systems and a required flag sent beside them.
 * Only the id constructor sets CorrelationId.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmSystemResponse : ResponseBase
    {
        [DataMember(IsRequired = true)]
        public bool IsSingleAlarmSystemResponse;
        [DataMember]
        public AlarmSystemTransferObject[] AlarmSystems;
        [DataMember]
        public AlarmSystemTransferObject AlarmSystem;

        public AlarmSystemResponse()
        {
        }

        public AlarmSystemResponse(string correlationId) : base(correlationId)
        {
        }
    }
}
