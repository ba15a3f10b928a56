/*
 * Carries one camera: an id, a name, a camera id string, an enabled flag and an owning video
 * system id, all required, plus options and a URL.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems
{
    [DataContract]
    public class CameraTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string CameraId { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsEnabled { get; set; }

        [DataMember(IsRequired = true)]
        public int VideoSystemId { get; set; }

        /// <summary>
        /// Options and URL lack IsRequired, so a payload without them deserializes with these
        /// members left null.
        /// </summary>
        [DataMember]
        public string Options { get; set; }

        [DataMember]
        public string URL { get; set; }
    }
}
