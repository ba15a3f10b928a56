using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects
{
    /// <summary>
    /// Result of the ELS web-admin searches (IElsWebAdminDao), handed on to web clients as it is.
    /// </summary>
    [DataContract]
    public class QueryObject
    {
    }
}
