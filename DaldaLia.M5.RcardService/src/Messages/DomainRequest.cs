/*
 * Domain query: QueryId gives the key and RequestType chooses the kind of query, and both must be
 * present on the wire.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DomainRequest : RequestBase
    {
        public DomainRequest()
            : base()
        { }

        [DataMember(IsRequired = true)]
        public int QueryId;

        [DataMember(IsRequired = true)]
        public DomainRequestType RequestType;
    }
}
