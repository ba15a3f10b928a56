/*
 * Drawing request that targets one drawing by id or a paged set, with flags to skip loading images
 * or return a copy, and a drawing object to set.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingRequest : RequestBase
    {
        public DrawingRequest()
            : base()
        { }

        [DataMember(IsRequired = true)]
        public int DrawingId;

        [DataMember(IsRequired = true)]
        public bool IsSingleDrawingRequest;

        [DataMember(IsRequired = true)]
        public bool DontLoadImages;

        [DataMember(IsRequired = true)]
        public bool ReturnCopyOfDrawing;

        [DataMember(IsRequired = true)]
        public DrawingTransferObject DrawingToSet;

        /// <summary>
        /// StartRow and PageSize are optional and read as 0 when absent; the members above must be
        /// present.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int StartRow;

        [DataMember(IsRequired = false)]
        public int PageSize;
    }
}
