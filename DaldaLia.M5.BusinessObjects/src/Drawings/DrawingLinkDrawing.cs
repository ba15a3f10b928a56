using System.Collections.Generic;
using System.Drawing;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// A link to another drawing, drawn as a polygon.
    /// </summary>
    public class DrawingLinkDrawing : DrawingItem
    {
        public Drawing ReferencedDrawing { get; set; }
        public List<Point> AreaCorners { get; set; }
        public double LabelX { get; set; }
        public double LabelY { get; set; }
        public BoolProperty ShowNameOnDrawing { get; set; }
        public BoolProperty AllowAlarmToContinueInLinksToDrawing { get; set; }
    }
}
