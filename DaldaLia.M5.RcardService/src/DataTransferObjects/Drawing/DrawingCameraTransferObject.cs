/*
 * Describes a camera placed on a drawing. It embeds the CameraTransferObject, its shooting
 * direction, the icon choice and size, and one BoolPropertyTransferObject per label option or
 * camera command. Common position, ids, name and description come from DrawingItemTransferObject,
 * and that base's known-type list lets a camera item travel where a drawing item is declared. All
 * members are required on deserialization.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingCameraTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// The camera is embedded in full rather than referenced by id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public CameraTransferObject Camera { get; set; }

        /// <summary>
        /// Shooting direction. Degrees. 
        /// </summary>
        [DataMember(IsRequired = true)]
        public AnglePropertyTransferObject CameraDirection { get; set; }

        /// <summary>
        /// As in the other drawing items, the icon is wrapped with a flag saying whether the user
        /// may change it, and its size is kept as a separate percent value.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DrawingItemIconPropertyTransferObject CameraIcon { get; set; }

        [DataMember(IsRequired = true)]
        public DrawingItemIconSizePropertyTransferObject IconSize { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowIndexOnDrawing { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowActivate { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowInActivate { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowShowImage { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowHideImage { get; set; }
    }
}
