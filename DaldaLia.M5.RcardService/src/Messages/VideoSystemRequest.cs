/*
 * Video system request that names a system by id, flags whether a single system is wanted and
 * carries a system object to set; all three members are required.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class VideoSystemRequest : RequestBase
    {
        public VideoSystemRequest()
            : base()
        {}

        [DataMember(IsRequired = true)]
        public int VideoSystemId;

        [DataMember(IsRequired = true)]
        public bool IsSingleVideoSystemRequest;

        [DataMember(IsRequired = true)]
        public VideoSystemTransferObject VideoSystemToSet;
    }
}
