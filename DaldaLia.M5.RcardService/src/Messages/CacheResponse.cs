/*
 * Response echoing a cache key and value. The empty-string defaults apply only to instances
 * created in code, because the serializer skips initializers when it reads a message.
 */
#region

using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

#endregion

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CacheResponse : ResponseBase
    {
        [DataMember(IsRequired = true)]
        public string CacheKey = "";
        [DataMember(IsRequired = true)]
        public string CacheValue = "";

        public CacheResponse()
        {
        }

        public CacheResponse(string correlationId) : base(correlationId)
        {
        }
    }
}
