using DaldaLia.M5.DataAccessContract.DataObjects;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// The ELS web-admin searches: one page of cards or message units matching a condition.
    /// </summary>
    public interface IElsWebAdminDao
    {
        QueryObject SearchCard(IRaSystemConnection conn, string sql, int page, int pageSize);
        QueryObject SearchMessageUnit(IRaSystemConnection conn, string sql, int page, int pageSize);
    }
}
