/*
 * Reply with a required array of zones; the only constructor takes a correlation id, so callers
 * must supply one.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ZoneResponse : ResponseBase
    {
        public ZoneResponse(string correlationId)
            : base(correlationId)
        {
        }

        [DataMember(IsRequired = true)]
        public ZoneTransferObject[] Zones;
    }
}
