/*
 * Asks for the status of one drawing-unit relation, passed whole as the required Relation member.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingUnitRelationStatusRequest : RequestBase
    {
        public DrawingUnitRelationStatusRequest()
            : base()
        { }

        [DataMember(IsRequired = true)]
        public DrawingUnitRelationTransferObject Relation;
    }
}
