using System.Drawing;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// An item placed on a drawing.
    /// </summary>
    public abstract class DrawingItem : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Point LocationOnDrawing { get; set; }
    }
}
