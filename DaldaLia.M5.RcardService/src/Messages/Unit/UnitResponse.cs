/*
 * Reply carrying one full unit, an array of lite units or an array of full units.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.Unit
{
    public class UnitResponse : ResponseBase
    {
        public UnitResponse(string correlationId)
            : base(correlationId)
        {
        }

        public UnitResponse()
            : base()
        { }

        /// <summary>
        /// Marks a single-unit answer held in Unit; all four members are flagged required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsSingleUnitResponse;

        [DataMember(IsRequired = true)]
        public UnitTransferObject Unit;

        [DataMember(IsRequired = true)]
        public UnitLiteTransferObject[] Units;

        [DataMember(IsRequired = true)]
        public UnitTransferObject[] CompleteUnits;
    }
}
