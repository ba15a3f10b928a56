namespace SystemResources
{
    /// <summary>
    /// Features of the programs whose rights are checked on RaServer.
    /// </summary>
    public enum ApplicationFeature
    {
        Statewindows,
        UnitIdent,
        Drawing,
        Unit,
        DrawingsOverview
    }
}
