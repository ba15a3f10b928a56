/*
 * Reply carrying an access token together with a user key, web policy, password-expired value,
 * application id, language and client secret and info strings. No member is marked required, so
 * any of them may be absent and arrive with its default.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using static DaldaLia.M5.DataAccessContract.M5ApplicationId;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class TokenResponse : ResponseBase
    {
        public TokenResponse()
            : base()
        { }

        public TokenResponse(string correlationId)
            : base(correlationId)
        {
        }

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public string AccessToken;

        [DataMember]
        public int PkUser { get; set; }

        [DataMember]
        public string WebPolicy { get; set; }

        /// <summary>
        /// An int rather than a bool, so the value is read as a number.
        /// </summary>
        [DataMember]
        public int PasswordExpired { get; set; }

        /// <summary>
        /// The M5Application type is reached through the static import of M5ApplicationId.
        /// </summary>
        [DataMember]
        public M5Application ApplicationId { get; set; }

        [DataMember]
        public int Language { get; set; }

        [DataMember]
        public string ClientSecret { get; set; }

        [DataMember]
        public string ClientInfo { get; set; }
    }
}
