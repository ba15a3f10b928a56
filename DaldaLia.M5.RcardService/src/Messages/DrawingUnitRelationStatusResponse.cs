/*
 * Reply carrying a RelationStatus value from SystemResources.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingUnitRelationStatusResponse : ResponseBase
    {
        public DrawingUnitRelationStatusResponse()
            : base()
        { }

        public DrawingUnitRelationStatusResponse(string correlationId)
            : base(correlationId)
        {
        }

        /// <summary>
        /// Not marked required, so if the element is absent the field keeps its type's default
        /// value.
        /// </summary>
        [DataMember]
        public RelationStatus Status;
    }
}
