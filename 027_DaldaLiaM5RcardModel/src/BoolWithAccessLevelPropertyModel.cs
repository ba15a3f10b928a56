
namespace DaldaLia.M5.RcardModel
{
    public class BoolWithAccessLevelPropertyModel : BoolPropertyModel
    {
        private int _accessLevel;

        /// <summary>
        /// Alarm-system access levels 1 to 8 as bits 0 to 7, bit 8 (256) to ignore them (010's access-level popup).
        /// </summary>
        public int AccessLevel { get { return _accessLevel; } set { Set(ref _accessLevel, value); } }
    }
}
