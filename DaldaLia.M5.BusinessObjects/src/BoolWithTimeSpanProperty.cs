namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An on/off setting for an action that lasts a time span (seconds), which the user may be allowed to shorten.
    /// </summary>
    public class BoolWithTimeSpanProperty : BoolWithAccessLevelProperty
    {
        public BoolWithTimeSpanProperty(bool isActivated, int timeSpan, bool userCanShortenTimeSpan, int accessLevel) : base(isActivated, accessLevel)
        {
            TimeSpan = timeSpan;
            UserCanShortenTimeSpan = userCanShortenTimeSpan;
        }

        public int TimeSpan { get; set; }

        public bool UserCanShortenTimeSpan { get; set; }
    }
}
