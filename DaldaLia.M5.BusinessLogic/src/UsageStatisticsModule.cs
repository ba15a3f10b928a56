/*
 * Defines an enum whose only member is Drawing.
 */
namespace DaldaLia.M5.BusinessLogic
{
    public enum UsageStatisticsModule
    {
        /// <summary>
        /// As the first member with no explicit value, this equals zero.
        /// </summary>
        Drawing
    }
}
