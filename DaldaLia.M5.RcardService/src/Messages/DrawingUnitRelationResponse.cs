using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Relation reply. The flag selects which of the two payload fields is meaningful.
    /// </summary>
    [DataContract]
    public class DrawingUnitRelationResponse : ResponseBase
    {
        public DrawingUnitRelationResponse()
            : base()
        { }

        public DrawingUnitRelationResponse(string correlationId)
            : base(correlationId)
        {
        }

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public DrawingUnitRelationTransferObject DrawingUnitRelation;

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public DrawingUnitRelationTransferObject[] DrawingUnitRelations;

        /// <summary>
        /// Always required, so the receiver can tell which payload to read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsSingleDrawingUnitRelationResponse;
    }
}
