using System.Collections.Generic;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// A drawing: a background image with the items placed on it.
    /// </summary>
    public class Drawing : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] BackgroundImage { get; set; }
        public int ZoomLevel { get; set; }
        public int ParentModelId { get; set; }
        public bool ShowInRcontrol { get; set; }
        public bool OperationalModeRequiresPassword { get; set; }
        public List<DrawingItem> Items { get; set; } = new List<DrawingItem>();
    }
}
