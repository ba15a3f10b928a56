using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Reply to a SecurityPermissionRequest.
    /// </summary>
    [DataContract]
    public class SecurityPermissionResponse : ResponseBase
    {
        public SecurityPermissionResponse()
            : base()
        { }

        /// <summary>
        /// The correlation id links this reply to the request it answers.
        /// </summary>
        public SecurityPermissionResponse(string correlationId)
            : base(correlationId)
        {
        }

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public SecurityPermissionTransferObject Permission;
    }
}
