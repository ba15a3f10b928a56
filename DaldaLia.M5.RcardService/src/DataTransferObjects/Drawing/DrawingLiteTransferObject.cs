/*
 * Carries a drawing's id, name and description only. Every member is required, so deserialization
 * fails when any of them is missing from the message.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingLiteTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int DrawingId { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }
    }
}
