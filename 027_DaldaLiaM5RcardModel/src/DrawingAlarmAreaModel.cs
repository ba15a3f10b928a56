
namespace DaldaLia.M5.RcardModel
{
    public class DrawingAlarmAreaModel : DrawingItemModel
    {
        public AlarmAreaModel AlarmArea { get; set; }
    }
}
