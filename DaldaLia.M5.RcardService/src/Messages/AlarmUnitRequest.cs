/*
 * Request naming one alarm system by integer id, a member the message must include.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmUnitRequest :RequestBase
    {
        [DataMember(IsRequired = true)]
        public int AlarmSystemId;
    }
}
