/*
 * Response returning alarm section objects in AlarmAlarmUnitIos. That member is required, so a
 * message without the element fails to deserialize.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmUnitIoResponse:ResponseBase
    {
        [DataMember(IsRequired = true)]
        public AlarmSectionTransferObject[] AlarmAlarmUnitIos;

        public AlarmUnitIoResponse() { }

        public AlarmUnitIoResponse(string correlationId) : base(correlationId) { }
    }
}
