using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess;
using RaEntityFrameworkContext.Fenvatia.Context;

namespace RaEntityFrameDataAccess
{
    /// <summary>
    /// Opens the Fenvatia context on the database of the logged-on system.
    /// </summary>
    public abstract class FenvatiaDao
    {
        protected static FenvatiaContext CreateContext(IRaSystemConnection conn)
        {
            return new FenvatiaContext(((RaSystemConnection)conn).GetDbConnectionString());
        }
    }
}
