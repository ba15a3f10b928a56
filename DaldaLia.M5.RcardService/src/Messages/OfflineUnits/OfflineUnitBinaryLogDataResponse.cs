/*
 * Reply with no members of its own; any result it returns comes entirely from ResponseBase.
 */
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    public class OfflineUnitBinaryLogDataResponse : ResponseBase
    {
        public OfflineUnitBinaryLogDataResponse(string correlationId)
            : base(correlationId)
        {
        }

        public OfflineUnitBinaryLogDataResponse()
            : base()
        { }
    }
}
