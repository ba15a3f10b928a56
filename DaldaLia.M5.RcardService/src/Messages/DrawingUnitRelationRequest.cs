/*
 * Request about relations between drawings and units. RequestType selects all relations, a single
 * one by QueryId, or one found from DrawingId and UnitId. It can also carry one relation or an
 * array of relations to set.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingUnitRelationRequest : RequestBase
    {
        public DrawingUnitRelationRequest()
            : base()
        { }

        /// <summary>
        /// Contract enum: All is 0, Single 1 and SingleFromDrawingUnit 2; only EnumMember values
        /// serialize.
        /// </summary>
        [DataContract]
        public enum DrawingUnitRelationRequestTypes
        {
            [EnumMember] All = 0,

            [EnumMember] Single,

            [EnumMember] SingleFromDrawingUnit
        }

        [DataMember(IsRequired = true)] public int QueryId;

        [DataMember(IsRequired = true)] public bool IsSingleDrawingUnitRelationRequest;

        [DataMember(IsRequired = true)] public DrawingUnitRelationRequestTypes RequestType;

        /// <summary>
        /// The single and array members are both required, so a sender must include each element,
        /// though a nil value still satisfies the rule.
        /// </summary>
        [DataMember(IsRequired = true)] public DrawingUnitRelationTransferObject DrawingUnitRelationObjectToSet;

        [DataMember(IsRequired = true)] public DrawingUnitRelationTransferObject[] DrawingUnitRelationObjectsToSet;        

        [DataMember(IsRequired = true)] public int DrawingId;

        [DataMember(IsRequired = true)] public int UnitId;
    }
}
