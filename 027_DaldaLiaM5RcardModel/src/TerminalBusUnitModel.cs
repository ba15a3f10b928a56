using static SystemResources.Unit;

namespace DaldaLia.M5.RcardModel
{
    public class TerminalBusUnitModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public UnitType UnitType { get; set; }
    }
}
