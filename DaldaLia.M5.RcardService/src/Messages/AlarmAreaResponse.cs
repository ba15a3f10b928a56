/*
 * Response holding one alarm area, an array of them and a required flag. The constructor that
 * takes an id copies it into CorrelationId through ResponseBase.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmAreaResponse : ResponseBase
    {
        [DataMember]
        public AlarmAreaTransferObject AlarmArea;
        [DataMember]
        public AlarmAreaTransferObject[] AlarmAreas;
        [DataMember(IsRequired = true)]
        public bool IsSingleAlarmAreaResponse;

        public AlarmAreaResponse()
        {
        }

        public AlarmAreaResponse(string correlationId) : base(correlationId)
        {
        }
    }
}
