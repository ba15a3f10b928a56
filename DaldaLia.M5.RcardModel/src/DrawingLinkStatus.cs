using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// The state of a link to another drawing: it takes the alarm state of the items on the drawings it leads to.
    /// </summary>
    public class DrawingLinkStatus : AbstractUnitStatus
    {
        public DrawingLinkStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
        }

        public DrawingModel GetInnerModel()
        {
            return ((DrawingLinkToDrawingModel)DrawingItem).ReferencedDrawing;
        }
    }
}
