namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// The operator's rights on one table, as RaServer gives them: RaPermissionTypes bits.
    /// </summary>
    public class Permission
    {
        public Permission(ulong rights)
        {
            Rights = rights;
        }

        public ulong Rights { get; }
    }
}
