/*
 * Reply listing the referencing objects, typed as the base TransferObject so any subclass can
 * appear; the array is a required property.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ReferencingObjectsResponse : ResponseBase
    {
        public ReferencingObjectsResponse()
            : base() { }

        public ReferencingObjectsResponse(string correlationId)
            : base(correlationId)
        {
        }

        [DataMember(IsRequired = true)]
        public TransferObject[] ReferencingObjects { get; set; }
    }
}
