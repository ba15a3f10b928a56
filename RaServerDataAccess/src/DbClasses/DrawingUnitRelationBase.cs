/*
 * Holds one row that DbObjectMapper maps both ways. A null Options column reads as an empty list,
 * and on write the list is merged into the stored options. PkDrawingUnitRelation is never written.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingUnitRelationBase : IDbBase
    {
        public int PkDrawingUnitRelation { get; set; }

        public int FkUnitNumber { get; set; }

        public int FkDrawing { get; set; }

        public string RaStamp { get; set; }

        public byte[] RaSecurityGroups { get; set; }

        public string RaSecurityField { get; set; }

        public int UnitType { get; set; }

        public ConfigurationOptionList Options { get; set; }

        public int RelationStatus { get; set; }
        
        public string GetPrimaryKey()
        {
            return "PkDrawingUnitRelation";
        }


    }
}
