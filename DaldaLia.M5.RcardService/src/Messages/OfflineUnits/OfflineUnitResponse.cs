/*
 * Reply carrying one offline unit or an array of them.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    public class OfflineUnitResponse : ResponseBase
    {
        public OfflineUnitResponse(string correlationId)
            : base(correlationId)
        {
        }

        public OfflineUnitResponse()
            : base()
        { }

        /// <summary>
        /// Tells the reader whether OfflineUnit or OfflineUnits holds the answer; all three members
        /// are marked required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsSingleUnitResponse;

        [DataMember(IsRequired = true)]
        public OfflineUnitTransferObject OfflineUnit;

        [DataMember(IsRequired = true)]
        public OfflineUnitTransferObject[] OfflineUnits;
    }
}
