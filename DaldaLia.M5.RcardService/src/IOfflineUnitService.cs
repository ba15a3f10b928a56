/*
 * Declares offline unit operations. They list units, fetch unit binary data and send binary log
 * data to the service, and each operation has its own request and response message types.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract]
    public interface IOfflineUnitService
    {
        [OperationContract]
        OfflineUnitResponse GetOfflineUnits(OfflineUnitRequest request);

        [OperationContract]
        OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(OfflineUnitBinaryDataRequest request);

        [OperationContract]
        OfflineUnitBinaryLogDataResponse SetOfflineUnitBinaryLogData(OfflineUnitBinaryLogDataRequest request);
    }
}
