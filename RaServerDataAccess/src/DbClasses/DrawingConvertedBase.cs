/*
 * Holds one row mapped by DbObjectMapper, with pkDrawingConverted skipped on write. DrawingData
 * reads as null for a null column and is written as DBNull when null.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingConvertedBase : IDbBase
    {
        public int pkDrawingConverted { get; set; }

        public int fkDrawing { get; set; }

        public byte[] DrawingData { get; set; }

        public string DrawingName { get; set; }

        public int DrawingType { get; set; }

        public string RaStamp { get; set; }

        public string GetPrimaryKey()
        {
            return "pkDrawingConverted";
        }
    }
}
