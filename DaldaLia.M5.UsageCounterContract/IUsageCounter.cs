namespace DaldaLia.M5.UsageCounterContract
{
    /// <summary>
    /// Counts how often a feature of a module is used; implemented by the INI-file counter of the usage-counter part.
    /// </summary>
    public interface IUsageCounter
    {
        void IncrementUsage<TEnum, TFeature>(TEnum module, TFeature feature);
    }
}
