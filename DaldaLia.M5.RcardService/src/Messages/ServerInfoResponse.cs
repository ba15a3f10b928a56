/*
 * Response returning a server info object together with system and user names, all required. Its
 * only constructor takes the correlation id for ResponseBase.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ServerInfoResponse : MessageBase.ResponseBase
    {
        [DataMember(IsRequired = true)]
        public DataTransferObjects.ServerInfoTransferObject ServerInfo;
        [DataMember(IsRequired = true)]
        public string SystemName;
        [DataMember(IsRequired = true)]
        public string UserName;

        public ServerInfoResponse(string correlationId) : base(correlationId)
        {

        }
    }
}
