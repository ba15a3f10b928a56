/*
 * Describes an attendance area drawn as an outline on a drawing. It holds corner points, a label
 * position, the embedded AttendanceAreaTransferObject and one BoolPropertyTransferObject per
 * display option or counter command. Position, ids, name and description come from
 * DrawingItemTransferObject, whose known-type list lets this type travel as a drawing item. All
 * members are required on deserialization.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingAttendanceAreaTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// Corners are System.Windows.Point values with double coordinates, while the label
        /// position below is kept as separate integers.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Point[] AreaCorners { get; set; }

        /// <summary>
        /// LabelX and LabelY are independent of the inherited X and Y, so moving the label leaves
        /// the item's own position unchanged.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int LabelX { get; set; }

        [DataMember(IsRequired = true)]
        public int LabelY { get; set; }

        [DataMember(IsRequired = true)]
        public AttendanceAreaTransferObject AttendanceArea { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowAdjustCounter { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowResetArea { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowResetCard { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowStopCounter { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowStopAntiPassback { get; set; }
    }

}
