/*
 * Light unit data that DrawingDoorModel and AlarmAreaModel refer to; it holds both Id and UnitId,
 * and neither is derived from the other.
 */
using static SystemResources.Unit;

namespace DaldaLia.M5.RcardModel
{
    public class UnitLiteModel : BaseModel
    {
        public int Id { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public UnitType Type { get; set; }
    }
}
