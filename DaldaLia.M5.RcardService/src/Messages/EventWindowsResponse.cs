/*
 * Reply with a required array of event windows; the only constructor takes a correlation id, so
 * callers must always supply one.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class EventWindowsResponse : ResponseBase
    {
        public EventWindowsResponse(string correlationId)
            : base(correlationId)
        {
        }

        [DataMember(IsRequired = true)]
        public EventWindowTransferObject[] EventWindows;
    }
}
