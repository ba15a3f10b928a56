namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An on/off setting of a drawing item, e.g. whether the operator may use an action.
    /// </summary>
    public class BoolProperty
    {
        public BoolProperty(bool isActivated)
        {
            IsActivated = isActivated;
        }

        public bool IsActivated { get; set; }
        public string ChangedTimeStamp { get; set; }
    }
}
