namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An on/off setting that needs the given access level.
    /// </summary>
    public class BoolWithAccessLevelProperty : BoolProperty
    {
        public BoolWithAccessLevelProperty(bool isActivated, int accessLevel) : base(isActivated)
        {
            AccessLevel = accessLevel;
        }

        public int AccessLevel { get; set; }
    }
}
