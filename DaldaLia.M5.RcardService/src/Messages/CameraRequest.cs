/*
 * Request naming a camera by integer id, with an optional video system object, a required
 * single-request flag and a camera object to set.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CameraRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public int CameraId;
        [DataMember]
        public VideoSystemTransferObject VideoSystem;
        [DataMember(IsRequired = true)]
        public bool IsSingleCameraRequest;
        [DataMember(IsRequired = true)]
        public CameraTransferObject CameraToSet;
    }
}
