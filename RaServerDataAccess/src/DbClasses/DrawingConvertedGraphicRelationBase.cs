/*
 * Holds one row of integer links mapped by DbObjectMapper. A null number reads as zero, and each
 * property other than the key and any reserved name is written back when the recordset field can
 * be read.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingConvertedGraphicRelationBase : IDbBase
    {
        public int pkDrawingConvertedGraphicRelations { get; set; }

        public int fkDrawingConverted { get; set; }

        public int fkDrawingConvertedGraphics { get; set; }

        public int ConnectionNr { get; set; }

        public string RaStamp { get; set; }

        public int FkDrawingItem { get; set; }

        public int SourceTable { get; set; }

        public string GetPrimaryKey()
        {
            return "pkDrawingConvertedGraphicRelations";
        }
    }
}
