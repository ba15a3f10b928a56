namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An output of a unit in an alarm area; the callers name no member of it.
    /// </summary>
    public class UnitOutput : BusinessObject
    {
    }
}
