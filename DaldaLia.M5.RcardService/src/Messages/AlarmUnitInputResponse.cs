/*
 * Response holding one alarm section, an array of sections and a required flag. The parameterless
 * constructor leaves CorrelationId null, and the other one copies the given id.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmUnitInputResponse : ResponseBase
    {
        [DataMember(IsRequired = true)]
        public bool IsSingleUnitInputResponse;
        [DataMember]
        public AlarmSectionTransferObject AlarmSection;
        [DataMember]
        public AlarmSectionTransferObject[] AlarmSections;

        public AlarmUnitInputResponse() { }

        public AlarmUnitInputResponse(string correlationId) : base(correlationId) { }
    }
}
