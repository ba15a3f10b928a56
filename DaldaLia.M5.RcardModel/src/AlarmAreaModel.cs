
/*
 * Alarm area data that AlarmAreaStatus.GetInnerModel returns; the properties are automatic, so
 * setting one raises no PropertyChanged event.
 */
namespace DaldaLia.M5.RcardModel
{
    public class AlarmAreaModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public UnitLiteModel UnitLite { get; set; }
    }
}
