/*
 * Draws a polygon link to another drawing. Its single Allow setting, when activated, is the one
 * command GetValidCommands returns.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingLinkToDrawingModel : DrawingItemModel
    {
        /// <summary>
        /// DrawingLinkStatus.GetInnerModel returns this drawing.
        /// </summary>
        public DrawingModel ReferencedDrawing { get; set; }
        public ObservableCollection<Point> AreaCorners { get; set; }
        public int LabelX { get; set; }
        public int LabelY { get; set; }
        public BoolPropertyModel ShowNameOnDrawing { get; set; }
        public BoolPropertyModel AllowAlarmToContinueInLinksToDrawing { get; set; }
    }
}
