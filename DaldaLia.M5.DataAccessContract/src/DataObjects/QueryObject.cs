using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects
{
    /// <summary>
    /// Result of the ELS web-admin searches (IElsWebAdminDao), handed on to web clients as it is: one page of the
    /// matching rows and how many match in all.
    /// </summary>
    [DataContract]
    public class QueryObject
    {
        [DataMember] public int TotalCount { get; set; }
        [DataMember] public List<object> Items { get; set; }
    }
}
