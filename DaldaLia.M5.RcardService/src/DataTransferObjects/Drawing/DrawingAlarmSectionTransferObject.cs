/*
 * Describes an alarm section placed on a drawing. It embeds the full AlarmSectionTransferObject,
 * the icon choice, size and direction, and one BoolPropertyTransferObject per section command or
 * label option. The inherited DrawingItemTransferObject members supply position, ids, name and
 * description, and that base's known-type list lets this type travel where a drawing item is
 * declared. Every member is required, so each flag and icon setting must be present in an incoming
 * payload.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingAlarmSectionTransferObject : DrawingItemTransferObject
    {
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowIncludeSection { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowOmitSectionResuming { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowOmitSectionPermanently { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowOmitSectionUntilAlarmOn { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowOmitSectionUntilNextAlarmOn { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowResetSectionAfterAlarm { get; set; }

        /// <summary>
        /// Icon orientation.
        /// </summary>
        [DataMember(IsRequired = true)]
        public AnglePropertyTransferObject IconDirection { get; set; }

        /// <summary>
        /// The icon wrapper carries both the icon and whether the user may change it, so the choice
        /// and its lock travel together.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DrawingItemIconPropertyTransferObject AlarmSectionIcon { get; set; }
        
        [DataMember(IsRequired = true)]
        public DrawingItemIconSizePropertyTransferObject IconSize { get; set; }

        /// <summary>
        /// The section itself is embedded in full.
        /// </summary>
        [DataMember(IsRequired = true)]
        public AlarmSectionTransferObject AlarmSection { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowAlarmAddressOnDrawing { get; set; }
    }

}
