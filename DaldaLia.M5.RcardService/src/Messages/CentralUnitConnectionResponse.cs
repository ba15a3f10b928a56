/*
 * Response with one central unit connection, an array of them and a flag. All are marked required,
 * so an incoming message lacking any of them is rejected. The id constructor sets CorrelationId.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CentralUnitConnectionResponse : ResponseBase
    {
        [DataMember(IsRequired = true)]
        public bool IsSingleCentralUnitConnectionResponse;
        [DataMember(IsRequired = true)]
        public CentralUnitConnectionTransferObject CentralUnitConnection;
        [DataMember(IsRequired = true)]
        public CentralUnitConnectionTransferObject[] CentralUnitConnections;

        public CentralUnitConnectionResponse(string correlationId) : base(correlationId) { }
        public CentralUnitConnectionResponse() { }
    }
}
