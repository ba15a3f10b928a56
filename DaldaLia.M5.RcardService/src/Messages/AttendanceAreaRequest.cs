/*
 * Request carrying one required integer, ConnectionId, besides the shared request fields.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AttendanceAreaRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public int ConnectionId;
    }
}
