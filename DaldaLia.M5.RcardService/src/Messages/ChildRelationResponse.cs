/*
 * Response carrying one child relation object as a required auto-property. The two constructors
 * differ only in whether CorrelationId is set.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ChildRelationResponse:ResponseBase
    {
        public ChildRelationResponse() { }
        public ChildRelationResponse(string correlationId) : base(correlationId) { }
        [DataMember(IsRequired = true)]
        public ChildRelationTransferObject ChildRelation { get; set; }
    }
}
