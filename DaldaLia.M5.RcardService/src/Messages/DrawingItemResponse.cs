/*
 * Reply carrying one drawing item object.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingItemResponse : ResponseBase
    {
        public DrawingItemResponse()
            : base()
        { }

        public DrawingItemResponse(string correlationId)
            : base(correlationId)
        {
        }

        /// <summary>
        /// Optional data member, so a reply without it deserializes with null here.
        /// </summary>
        [DataMember]
        public DrawingItemTransferObject NewDrawingItem;
    }
}
