
namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemIconSizePropertyModel : PropertyItemModel
    {
        public int IconSizeInPercent { get; set; }
    }
}
