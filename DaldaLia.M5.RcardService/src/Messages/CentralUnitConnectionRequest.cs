/*
 * Request for central unit connections that pairs an integer QueryId with a
 * CentralUnitConnectionRequestType and a flag. All three members must appear.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CentralUnitConnectionRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public int QueryId;
        [DataMember(IsRequired = true)]
        public bool IsSingleCentralUnitConnection;
        [DataMember(IsRequired = true)]
        public CentralUnitConnectionRequestType RequestType;
    }
}
