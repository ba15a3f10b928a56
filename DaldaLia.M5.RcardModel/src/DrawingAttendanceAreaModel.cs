/*
 * Draws an attendance area as a polygon with a label. Its five Allow settings become commands
 * through GetValidCommands once IsActivated is set, while ShowNameOnDrawing stays a setting only.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingAttendanceAreaModel : DrawingItemModel
    {
        /// <summary>
        /// AttendanceStatus.GetInnerModel returns this value.
        /// </summary>
        public AttendanceAreaModel AttendanceArea { get; set; }
        public ObservableCollection<Point> AreaCorners { get; set; }
        public int LabelX { get; set; }
        public int LabelY { get; set; }
        public BoolPropertyModel ShowNameOnDrawing { get; set; }
        public BoolPropertyModel AllowAdjustCounter { get; set; }
        public BoolPropertyModel AllowResetArea { get; set; }
        public BoolPropertyModel AllowResetCard { get; set; }
        public BoolPropertyModel AllowStopAntiPassback { get; set; }
        public BoolPropertyModel AllowStopCounter { get; set; }
    }
}
