/*
 * Request to publish a drawing, identified only by the required integer WorkId.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class PublishDrawingRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public int WorkId;

        public PublishDrawingRequest()
            : base()
        { }
    }
}
