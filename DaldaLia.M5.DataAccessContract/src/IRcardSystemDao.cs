namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// The connection to one RaServer system, implemented by the RaServer data access (RcardSystemDao).
    /// </summary>
    public interface IRcardSystemDao
    {
    }
}
