
/*
 * Icon setting of a drawing item; PropertyChanged is raised only when Set finds a different value.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemIconPropertyModel : PropertyItemModel
    {
        private DrawingItemIconModel _icon;
        private bool _isUserAllowedToChangeIcon;

        /// <summary>
        /// Equals compares icons by reference, since DrawingItemIconModel does not override it, so
        /// a new instance with equal fields still notifies.
        /// </summary>
        public DrawingItemIconModel Icon { get { return _icon; } set { Set(ref _icon, value); } }
        public bool IsUserAllowedToChangeIcon { get { return _isUserAllowedToChangeIcon; } set { Set(ref _isUserAllowedToChangeIcon, value); } }
    }
}
