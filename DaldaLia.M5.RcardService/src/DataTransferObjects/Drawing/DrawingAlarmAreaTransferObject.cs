/*
 * Describes an alarm area placed on a drawing. It embeds the area itself, the corner points that
 * outline it and a label position, plus one BoolPropertyTransferObject per operator action or
 * display option. Inheriting DrawingItemTransferObject supplies the shared position, ids, name and
 * description, and that base's known-type list lets this type travel wherever a drawing item is
 * declared. Every member is required, so a payload missing any action flag fails to deserialize.
 */
using System.Runtime.Serialization;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingAlarmAreaTransferObject : DrawingItemTransferObject
    {
        [DataMember(IsRequired = true)]
        public AlarmAreaTransferObject AlarmArea { get; set; }

        /// <summary>
        /// Corners are System.Windows.Point values, whose coordinates are doubles, while the label
        /// position below is held as whole ints.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Point[] AreaCorners { get; set; }

        /// <summary>
        /// The label coordinates are separate from the inherited X and Y, so each can be set
        /// without the other.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int LabelX { get; set; }

        [DataMember(IsRequired = true)]
        public int LabelY { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowTurnAlarmOn { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowTurnAlarmOff { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowResetAlarmAreas { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowResetAlarmSections { get; set; }

        /// <summary>
        /// The three operation-mode switches are separate required flags, so a consumer reads each
        /// one on its own.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowSwitchToNormalOperationMode { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowSwitchToNormalOrWalkTestOperationMode { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowSwitchToNormalOrServiceOperationMode { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowSilenceAllSirens { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowSilenceIndoorOutdoorSirens { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowSilenceFireAlarmSirens { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowTurnEntrenceSignalOn { get; set; }

        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowTurnEntrenceSignalOff { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }
    }
}
