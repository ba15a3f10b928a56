/*
 * Logon request carrying credentials, an option to reuse an existing session given by its id
 * string, the target Rcard system and a language, plus optional web credential and security-type
 * strings.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class LogonRequest : RequestBase
    {
        public LogonRequest() : base()
        { }

        /// <summary>
        /// These defaults only hold for instances built in code; deserialization bypasses
        /// initializers, so an absent optional member such as WebUser arrives as null, not empty.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string UserName = "";

        [DataMember(IsRequired = true)]
        public string Password = "";

        [DataMember(IsRequired = true)]
        public bool IsReusingExistingLogon = false;

        [DataMember(IsRequired = true)]
        public string GuidOfExistingSession = "";

        [DataMember(IsRequired = true)]
        public RcardSystemTransferObject RcardSystem = null;

        [DataMember(IsRequired = true)]
        public int Language;

        [DataMember]
        public string WebUser = "";

        [DataMember]
        public string WebPass = "";

        [DataMember]
        public string SecType = "";
    }

}
