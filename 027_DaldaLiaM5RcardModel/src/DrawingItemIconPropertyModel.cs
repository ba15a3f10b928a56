
namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemIconPropertyModel : PropertyItemModel
    {
        public DrawingItemIconModel Icon { get; set; }
        public bool IsUserAllowedToChangeIcon { get; set; }
    }
}
