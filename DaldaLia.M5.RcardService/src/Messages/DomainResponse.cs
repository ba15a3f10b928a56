using System.Runtime.Serialization;

using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Domain reply that can carry either a list or a single domain.
    /// </summary>
    [DataContract]
    public class DomainResponse : ResponseBase
    {
        public DomainResponse()
            : base()
        { }

        public DomainResponse(string correlationId)
            : base(correlationId)
        {
        }

        /// <summary>
        /// Tells the receiver whether to read Domain (true) or Domains (false). This flag is always
        /// required, even though both payload fields are optional.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsSingleUnitResponse;

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public DomainTransferObject[] Domains;

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public DomainTransferObject Domain;
    }
}
