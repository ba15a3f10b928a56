/*
 * Holds one row mapped by DbObjectMapper. Options is read as a parsed list and written by merging
 * it into the recordset's current options. The key is never written.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingConvertedUnitRelationBase : IDbBase
    {
        public int pkDrawingConvertedUnitRelations { get; set; }

        public int fkUnitNumber { get; set; }

        public int fkDrawingConverted { get; set; }

        public int fkDrawingUnitRelation { get; set; }

        public ConfigurationOptionList Options { get; set; }

        public string RaStamp { get; set; }

        public string GetPrimaryKey()
        {
            return "pkDrawingConvertedUnitRelations";
        }
    }
}
