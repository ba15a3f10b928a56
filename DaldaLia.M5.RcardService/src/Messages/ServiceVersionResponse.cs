using System;
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Reports the service version and a dependency version.
    /// </summary>
    [DataContract]
    public class ServiceVersionResponse : ResponseBase
    {
        public ServiceVersionResponse()
            : base()
        { }

        /// <summary>
        /// The correlation id links this reply to the request it answers.
        /// </summary>
        public ServiceVersionResponse(string correlationId)
            : base(correlationId)
        {
        }

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public Version ServiceVersion;

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public Version DependencyVersion;
    }
}
