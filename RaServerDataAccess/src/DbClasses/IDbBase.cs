namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    /// <summary>
    /// interface for db class
    /// </summary>
    public interface IDbBase
    {
        /// <summary>
        /// get primary key
        /// </summary>
        string GetPrimaryKey();
    }
}
