using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Terminal bus unit reply. The flag selects which payload to read.
    /// </summary>
    [DataContract]
    public class TerminalBusUnitResponse : ResponseBase
    {
        public TerminalBusUnitResponse()
            : base()
        { }

        public TerminalBusUnitResponse(string correlationId)
            : base(correlationId)
        {
        }

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public TerminalBusUnitTransferObject[] TerminalBusUnits;

        // No DataMemberAttribute(IsRequired = true) since IisM5Service is using this class for sending answers via interop.
        [DataMember]
        public TerminalBusUnitTransferObject TerminalBusUnit;

        /// <summary>
        /// Always required, so the receiver can tell which payload to read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsSingleTerminalBusUnitResponse;
    }
}
