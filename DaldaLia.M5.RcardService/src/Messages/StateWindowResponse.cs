/*
 * Response carrying an array of state window objects and a drawing object. The array is a field
 * and the drawing a property, and both are serialized as optional members.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class StateWindowResponse : ResponseBase
    {
        [DataMember]
        public StateWindowTransferObject[] StateWindows;
        [DataMember]
        public DrawingTransferObject Drawing { get; set; }

        public StateWindowResponse(string correlationId) : base(correlationId)
        {
        }
    }
}
