namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// The relation of a converted drawing to a graphic.
    /// </summary>
    public class DrawingConvertedGraphicRelation : BusinessObject
    {
        public int Id { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int DrawingConvertedGraphicId { get; set; }
        public int DrawingConvertedId { get; set; }
        public int DrawingItemId { get; set; }
        public SystemResources.RaTable SourceTable { get; set; }
    }
}
