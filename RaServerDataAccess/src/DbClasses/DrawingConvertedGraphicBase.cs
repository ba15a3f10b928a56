/*
 * Holds one row mapped by DbObjectMapper. ToRecordset matches key names case-sensitively, and
 * pkDrawingConvertedGraphics equals its property exactly, so that property is skipped on write.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingConvertedGraphicBase : IDbBase
    {
        public int pkDrawingConvertedGraphics { get; set; }

        public int fkIconId { get; set; }

        public int IconSourceTable { get; set; }

        public byte[] GraphicObject { get; set; }

        public int GraphicType { get; set; }

        public string RaStamp { get; set; }

        public string RaStampSync { get; set; }

        public string GetPrimaryKey()
        {
            return "pkDrawingConvertedGraphics";
        }
    }
}
