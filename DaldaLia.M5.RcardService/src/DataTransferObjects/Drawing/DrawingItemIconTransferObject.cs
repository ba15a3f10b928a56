/*
 * Carries one icon for drawing items: an id, a name and a description, the image itself, and a
 * read-only flag, all required on deserialization.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingItemIconTransferObject: TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        /// <summary>
        /// The image travels inside the contract as a byte array rather than as a reference.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] ItemIcon { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public bool ReadOnly { get; set; }
    }
}
