
namespace DaldaLia.M5.RcardModel
{
    public class BoolPropertyModel : PropertyItemModel
    {
        private bool _isActivated;
        private bool _isAccessLevelSecurity;
        private int _accessLevel;

        public bool IsActivated { get { return _isActivated; } set { Set(ref _isActivated, value); } }
        public bool IsAccessLevelSecurity { get { return _isAccessLevelSecurity; } set { Set(ref _isAccessLevelSecurity, value); } }

        /// <summary>
        /// Alarm-system access levels 1 to 8 as bits 0 to 7, bit 8 (256) to ignore them (DrawingModule's access-level popup,
        /// which edits the settings of BoolWithAccessLevelPropertyModel).
        /// </summary>
        public int AccessLevel { get { return _accessLevel; } set { Set(ref _accessLevel, value); } }
    }
}
