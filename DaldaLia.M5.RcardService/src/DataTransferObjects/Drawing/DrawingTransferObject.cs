/*
 * Carries a full drawing across the service boundary: its id, text, two display flags, zoom level,
 * parent model id, background image bytes and its drawing items. IsRequired on every member makes
 * deserialization fail when any member is absent from the incoming message.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true)]
        public bool ShowInRcontrol { get; set; }

        [DataMember(IsRequired = true)]
        public bool OperationalModeRequiresPassword { get; set; }

        /// <summary>
        /// The image travels as raw bytes inside the message, so its size adds to every response
        /// that carries this object.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] BackgroundImage { get; set; }

        [DataMember(IsRequired = true)]
        public int ZoomLevel { get; set; }

        [DataMember(IsRequired = true)]
        public int ParentModelId { get; set; }

        [DataMember(IsRequired = true)]
        public DrawingItemTransferObject[] Items { get; set; }
    }
}
