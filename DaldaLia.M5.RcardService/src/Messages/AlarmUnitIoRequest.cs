/*
 * Request naming an alarm area and a unit by integer id. Both ids must appear in the message.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmUnitIoRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public int AlarmAreaId;
        [DataMember(IsRequired = true)]
        public int UnitId;
    }
}
