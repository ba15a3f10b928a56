/*
 * Generic paged query request: row offset, page size and sort options, plus a name-keyed bag of
 * parameters, each wrapped in a DataClass whose object-typed members can hold a scalar or a list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// The known types name the runtime types the serializer accepts in the object-typed members
    /// below: int, string, DbBase and lists of each.
    /// </summary>
    [KnownType(typeof(int))]
    [KnownType(typeof(string))]
    [KnownType(typeof(List<int>))]
    [KnownType(typeof(List<string>))]
    [KnownType(typeof(DbBase))]
    [KnownType(typeof(List<DbBase>))]
    public class DataClass
    {
        [DataMember(IsRequired = true)]
        public object Data { get; set; }

        [DataMember(IsRequired = true)]
        public object[] DataArray { get; set; }
    }

    [DataContract]
    public class DefaultRequest : RequestBase
    {
        public DefaultRequest()
            : base()
        { }

        /// <summary>
        /// Optional, like the other paging and sort members; an absent value deserializes as 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int StartRow;

        [DataMember(IsRequired = false)]
        public int PageSize;

        [DataMember(IsRequired = false)]
        public string OrderBy;

        [DataMember(IsRequired = false)]
        public bool OrderByDescending;

        /// <summary>
        /// The initializer only runs for instances built in code; DataContractSerializer skips
        /// constructors and initializers, so a deserialized request lacking this member holds null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Dictionary<string, DataClass> Parameters = new Dictionary<string, DataClass>();
    }
}
