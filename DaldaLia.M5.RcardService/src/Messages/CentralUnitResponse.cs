/*
 * Response with an optional array of central units, an optional single central unit and a required
 * flag. The parameterless constructor leaves CorrelationId unset.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CentralUnitResponse : ResponseBase
    {
        [DataMember(IsRequired = true)]
        public bool IsSingleCentralUnitResponse;
        [DataMember]
        public CentralUnitTransferObject[] CentralUnits;
        [DataMember]
        public CentralUnitTransferObject CentralUnit;

        public CentralUnitResponse()
        {
        }

        public CentralUnitResponse(string correlationId) : base(correlationId)
        {
        }
    }
}
