namespace SystemResources
{
    /// <summary>
    /// State of a drawing's relation to a unit. The server's stored procedure returns these numbers; its numbering
    /// is not in the code.
    /// </summary>
    public enum RelationStatus
    {
        Red,
        Yellow,
        Published,
        NotPublished,
        PublishedWithOlderVersion,
        TransmissionInProgress,
        Deleted
    }
}
