/*
 * Pairs a drawing item's icon with a flag telling whether the user may change it; the camera,
 * alarm section and door drawing items all hold their icons this way.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingItemIconPropertyTransferObject : TransferObject
    {
        /// <summary>
        /// Prevent or allow user to change icon.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsUserAllowedToChangeIcon { get; set; }
        
        [DataMember(IsRequired = true)]
        public DrawingItemIconTransferObject Icon { get; set; }
    }
}
