#region

using System.Runtime.Serialization;

using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

#endregion

namespace DaldaLia.M5.RcardService.MessageBase
{
    /// <summary>
    /// Base for every request message. Action is the only member marked required, so a payload
    /// without it fails deserialization before any handler runs.
    /// </summary>
    [DataContract]
    public abstract class RequestBase
    {
        #region  serializing

        /// <summary>
        /// Used for identifying the calling application (XDL, AdminGUI, FENVATIAProcess, ControlRoom etc.)
        /// </summary>
        [DataMember]
        public M5Application ApplicationId;
        [DataMember]
        public string AccessToken;

        /// <summary>
        /// Sent by the client; nothing in this type checks it against the server's own version.
        /// </summary>
        [DataMember]
        public string Version;
        [DataMember]
        public string RequestId;
        /// <summary>
        /// Defines which storedprocedures should be executed when performing a select. Availible loadoptions are (s=ufn_m5adminc_selectsingle, c=ufn_m5adminc_selectcount, l=ufn_m5adminc_selectlist) can be: "s", "c", "s|l", "c|l"
        /// </summary>
        [DataMember]
        public string[] LoadOptions;
        /// <summary>
        /// IsRequired means the serializer rejects a message that omits this member, even when the
        /// default enum value would do.
        /// </summary>
        [DataMember(IsRequired = true)]
        public RequestAction Action;
        /// <summary>
        /// The unique sessionkey (in combination with the token) to fetch userinformation from cache
        /// </summary>
        [DataMember]
        public string ClientSecret { get; set; }

        [DataMember]
        public string ClientInfo { get; set; }
        #endregion
    }
}
