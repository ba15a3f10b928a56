using System;
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Has no ServiceContract attribute of its own. It takes effect only as part of
    /// IRcardServiceCallback.
    /// </summary>
    public interface IEventServiceCallback
    {
        /// <summary>
        /// New event records are pushed here after <see cref="IRcardService.SubscribeToEvents(DefaultRequest)"/>.
        /// </summary>
        /// <param name="domainId"></param>
        /// <param name="unitId"></param>
        /// <param name="timestamp"></param>
        /// <param name="message"></param>
        /// <param name="id"></param>
        /// <param name="evOptions"></param>
        /// <param name="eventType"></param>
        /// <param name="lPkCameraRelation"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="paramEx"></param>
        /// <param name="textParam"></param>
        [OperationContract(IsOneWay = true)]
        void NewEvent(
            int domainId,
            int unitId,
            DateTime timestamp,
            string message,
            int id,
            int evOptions,
            int eventType,
            int lPkCameraRelation,
            int param1,
            int param2,
            int param3,
            string paramEx,
            string textParam);
    }
}
