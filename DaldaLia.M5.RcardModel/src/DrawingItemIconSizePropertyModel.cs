
/*
 * Icon size setting as a percentage; setting the same value again raises no event.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemIconSizePropertyModel : PropertyItemModel
    {
        private int _iconSizeInPercent;

        public int IconSizeInPercent { get { return _iconSizeInPercent; } set { Set(ref _iconSizeInPercent, value); } }
    }
}
