/*
 * Request carrying one key and one value as strings. Both are required elements of the message.
 */
#region

using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

#endregion

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CacheRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public string CacheKey = "";
        [DataMember(IsRequired = true)]
        public string CacheValue = "";
    }
}
