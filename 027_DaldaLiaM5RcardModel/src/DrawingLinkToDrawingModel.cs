
namespace DaldaLia.M5.RcardModel
{
    public class DrawingLinkToDrawingModel : DrawingItemModel
    {
        public DrawingModel ReferencedDrawing { get; set; }
        public BoolPropertyModel AllowAlarmToContinueInLinksToDrawing { get; set; }
    }
}
