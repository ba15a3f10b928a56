namespace SystemResources
{
    /// <summary>
    /// The rights of the logged-on user on the table behind a feature, as RaServer reports them.
    /// </summary>
    public class SecurityPermission
    {
        public SecurityPermission(ApplicationFeature feature, RaTable table, bool canCreate, bool canRead, bool canUpdate, bool canDelete)
        {
            Feature = feature;
            Table = table;
            CanCreate = canCreate;
            CanRead = canRead;
            CanUpdate = canUpdate;
            CanDelete = canDelete;
        }

        public ApplicationFeature Feature { get; private set; }
        public RaTable Table { get; private set; }
        public bool CanCreate { get; private set; }
        public bool CanRead { get; private set; }
        public bool CanUpdate { get; private set; }
        public bool CanDelete { get; private set; }
    }
}
