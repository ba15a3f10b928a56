using System.Collections.Generic;
using System.Drawing;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// An attendance area drawn as a polygon, with the counter actions that the operator may use on it.
    /// </summary>
    public class DrawingAttendanceArea : DrawingItem
    {
        public AttendanceArea AttendanceArea { get; set; }
        public List<Point> AreaCorners { get; set; }
        public double LabelX { get; set; }
        public double LabelY { get; set; }
        public BoolProperty AllowAdjustCounter { get; set; }
        public BoolProperty AllowResetArea { get; set; }
        public BoolProperty AllowResetCard { get; set; }
        public BoolProperty AllowStopAntiPassback { get; set; }
        public BoolProperty AllowStopCounter { get; set; }
        public BoolProperty ShowNameOnDrawing { get; set; }
    }
}
