/*
 * Generic response holding one item of type T, an array of T and a flag. Each closed type gets its
 * own data contract name.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ItemResponse<T>:ResponseBase
    {
        public ItemResponse() { }
        public ItemResponse(string correlationId) : base(correlationId) { }

        [DataMember]
        public bool IsSingleItemResponse { get; set; }

        [DataMember]
        public T Item { get; set; }

        [DataMember]
        public T[] Items { get; set; }
    }
}
