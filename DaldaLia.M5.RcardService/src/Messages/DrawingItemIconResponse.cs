/*
 * Reply carrying either an icon array or a single icon.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingItemIconResponse : ResponseBase
    {
        public DrawingItemIconResponse()
            : base()
        { }

        public DrawingItemIconResponse(string correlationId)
            : base(correlationId)
        {
        }

        /// <summary>
        /// Not marked required, so either member may be absent on the wire and arrive as null.
        /// </summary>
        [DataMember]
        public DrawingItemIconTransferObject[] Icons;

        [DataMember]
        public DrawingItemIconTransferObject Icon;
    }
}
