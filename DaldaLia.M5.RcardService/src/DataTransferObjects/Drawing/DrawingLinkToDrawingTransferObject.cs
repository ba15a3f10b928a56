/*
 * Describes a region on one drawing that links to another drawing. It embeds the referenced
 * DrawingTransferObject in full and adds the corner points of the region, a label position and two
 * display flags on top of the inherited drawing item members.
 */
using System.Runtime.Serialization;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingLinkToDrawingTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// Because the target drawing is embedded rather than referenced by id, serializing a link
        /// also serializes that drawing.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DrawingTransferObject ReferencedDrawing { get; set; }

        [DataMember(IsRequired = true)]
        public Point[] AreaCorners { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        /// <summary>
        /// AreaViewer. visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowAlarmToContinueInLinksToDrawing { get; set; }


        [DataMember(IsRequired = true)]
        public int LabelX { get; set; }

        [DataMember(IsRequired = true)]
        public int LabelY { get; set; }
    }
}
