
/*
 * A switchable setting that carries an access level and a duration in seconds; the six door Allow
 * settings use this type.
 */
namespace DaldaLia.M5.RcardModel
{
    public class BoolWithTimeSpanPropertyModel : BoolWithAccessLevelPropertyModel
    {
        private int _timeSpan;
        private bool _userCanShortenTimeSpan;

        /// <summary>Seconds.</summary>
        public int TimeSpan { get { return _timeSpan; } set { Set(ref _timeSpan, value); } }
        /// <summary>
        /// Like each setter here, Set compares the values with Equals and notifies only when they
        /// differ.
        /// </summary>
        public bool UserCanShortenTimeSpan { get { return _userCanShortenTimeSpan; } set { Set(ref _userCanShortenTimeSpan, value); } }
    }
}
