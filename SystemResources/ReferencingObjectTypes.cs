namespace SystemResources
{
    /// <summary>
    /// The kinds of objects that a query for the objects referencing another asks for.
    /// </summary>
    public enum ReferencingObjectTypes
    {
        NoSecurity
    }
}
