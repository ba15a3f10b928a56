/*
 * Reports the outcome of a save: a count, a status and optional extra text, plus one
 * InsertedObjectInfo per inserted object. Both classes are data contracts, so only members marked
 * DataMember are serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Has no explicit values, so Success is 0 and Error is 1, and a default DbResultStatus is
    /// Success.
    /// </summary>
    public enum DbResultStatus
    {
        Success,
        Error
    }

    /// <summary>
    /// Outcome of a save through the entity-framework extension; travels to clients in DefaultResponse.Data.
    /// </summary>
    [DataContract]
    public class DbResult
    {
        /// <summary>
        /// Leaves ExtraInfo and InsertedObjectInfoList null; callers that read the list must check
        /// for null.
        /// </summary>
        public DbResult(int count, DbResultStatus status)
        {
            Count = count;
            Status = status;
        }

        [DataMember] public int Count { get; set; }
        [DataMember] public DbResultStatus Status { get; set; }
        [DataMember] public string ExtraInfo { get; set; }
        [DataMember] public List<InsertedObjectInfo> InsertedObjectInfoList { get; set; }
    }

    [DataContract]
    public class InsertedObjectInfo
    {
        public InsertedObjectInfo(int postKey, string typeName)
        {
            PostKey = postKey;
            TypeName = typeName;
        }

        [DataMember] public int PostKey { get; set; }
        [DataMember] public string TypeName { get; set; }
    }
}
