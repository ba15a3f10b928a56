/*
 * Request for admin items, carrying one item or an array of items, free-form string arguments, and
 * flags for ignored entries, paging and multi-requests.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AdminBinRequest : MessageBase.RequestBase
    {
        [DataMember(IsRequired = true)]
        public AdminItemTransferObject AdminItemObjectToSet;
        [DataMember(IsRequired = true)]
        public AdminItemTransferObject[] AdminItemObjectsToSet;
        [DataMember(IsRequired = true)]
        public string[] Args;
        [DataMember(IsRequired = true)]
        public bool ShowIgnored;
        [DataMember(IsRequired = true)]
        public bool Paging;
        [DataMember(IsRequired = true)]
        public bool MultiRequest;
        /// <summary>
        /// StartRow and PageSize default to -1 only for instances built in code. The serializer
        /// skips field initializers when reading a message, and IsRequired makes the sender supply
        /// both values.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int StartRow = -1;
        [DataMember(IsRequired = true)]
        public int PageSize = -1;
    }
}
