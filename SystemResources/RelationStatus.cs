namespace SystemResources
{
    /// <summary>
    /// State of a drawing's relation to a unit. The server's stored procedure returns these numbers; its numbering
    /// is not in the code. DaldaLia.M5.BusinessLogic names two of them by colour: Red (no relation, or none stored) is NotPublished, Yellow
    /// (stored but never converted) is PublishedWithOlderVersion (both inferred from what DrawingModule shows for them).
    /// </summary>
    public enum RelationStatus
    {
        Published,
        NotPublished,
        PublishedWithOlderVersion,
        TransmissionInProgress,
        Deleted,
        Red = NotPublished,
        Yellow = PublishedWithOlderVersion
    }
}
