namespace DaldaLia.M5.Desktop.SystemResources
{
    /// <summary>
    /// The working state of a unit, as RelationStatusColorConverter colours it. Numbered in order: the unit's numbers
    /// are not in the tree (inferred). Its namespace hides the top-level SystemResources inside DaldaLia.M5.Desktop,
    /// so the views write that one as global::SystemResources.
    /// </summary>
    public enum RelationStatus
    {
        Inactive,
        Sleeping,
        SleepingQuarantine,
        ReadyToWork
    }
}
