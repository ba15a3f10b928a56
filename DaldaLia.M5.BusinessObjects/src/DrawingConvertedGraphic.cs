/*
 * Plain data holder for a converted graphic's bytes, with its data format, the icon id it belongs
 * to and that icon's source table; no logic.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A graphic of a converted drawing.
    /// </summary>
    public class DrawingConvertedGraphic : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingIconId { get; set; }
        public byte[] GraphicObject { get; set; }
        public SystemResources.DataFormatType GraphicType { get; set; }
        public SystemResources.RaTable IconSourceTable { get; set; }
        public string RaStampSync { get; set; }
    }
}
