
namespace DaldaLia.M5.RcardModel
{
    public class BoolPropertyModel : PropertyItemModel
    {
        private bool _isActivated;
        private bool _isAccessLevelSecurity;

        public bool IsActivated { get { return _isActivated; } set { Set(ref _isActivated, value); } }
        public bool IsAccessLevelSecurity { get { return _isAccessLevelSecurity; } set { Set(ref _isAccessLevelSecurity, value); } }
    }
}
