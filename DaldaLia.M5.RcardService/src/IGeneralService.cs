using System;
using System.Linq;
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Camping, web, card and PIN operations, all sharing DefaultRequest and DefaultResponse, so
    /// each call gives meaning to the request contents itself.
    /// </summary>
    [ServiceContract]
    public interface IGeneralService
    {
        #region Camping and Finland ELS

        /// <summary>
        /// Camping operations are separate calls, so the client decides the order, for example
        /// check-in before check-out.
        /// </summary>
        [OperationContract]
        DefaultResponse AddExtraBooking(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCheckIn(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCalculate(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCheckOut(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingClear(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingDelete(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingLoadBalance(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCreateTransaction(DefaultRequest request);

        [OperationContract]
        DefaultResponse SendPreBookings(DefaultRequest request);

        #endregion Camping and Finland ELS

        #region Web

        [OperationContract]
        DefaultResponse GetUnitStatesToString(DefaultRequest request);

        [OperationContract]
        DefaultResponse GetFENVATIAAccessLicUnits(DefaultRequest request);

        /// <summary>
        /// Pairs with UnsubscribeToAsyncEvents. Async work results are then queued for
        /// GetAsyncEvents; IEventServiceCallback.NewEvent is driven by SubscribeToEvents instead.
        /// </summary>
        [OperationContract]
        DefaultResponse SubscribeToAsyncEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse UnsubscribeToAsyncEvents(DefaultRequest request);

        /// <summary>
        /// Fetch operation offered beside the subscribe pair in the web region.
        /// </summary>
        [OperationContract]
        DefaultResponse GetAsyncEvents(DefaultRequest request);

        /// <summary>
        /// Request Web User Password change
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        DefaultResponse ChangeWebUserPassword(DefaultRequest request);

        #endregion Web

        #region Card

        /// <summary>
        /// Request Card Pin change
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        DefaultResponse ChangeCardPin(DefaultRequest request);

        /// <summary>
        /// Method checks pin code and pin policy restrictions and throws ArgumentException if there is validation error.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        DefaultResponse CheckPinPolicy(DefaultRequest request);

        /// <summary>
        /// Grouped with the card operations. Its output travels in the generic response.
        /// </summary>
        [OperationContract]
        DefaultResponse GenerateRandomToken(DefaultRequest request);

        [OperationContract]
        DefaultResponse ValidateApiSecret(DefaultRequest request);

        [OperationContract]
        DefaultResponse IsELSActive(DefaultRequest request);

        [OperationContract]
        DefaultResponse ChangeOfflineUnitVersion(DefaultRequest request);

        /// <summary>
        /// Judging by the name, blocking cards and raising the offline unit version happen in one
        /// call.
        /// </summary>
        [OperationContract]
        DefaultResponse BlockCardsIncrementsOfflineUnitVersion(DefaultRequest request);

        /// <summary>
        /// Lets a client check callback readiness before relying on pushed events.
        /// </summary>
        [OperationContract]
        DefaultResponse IsConnectionCallbackReady(DefaultRequest request);

        /// <summary>
        /// Service will get data from database and send double event callback
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        DefaultResponse ResendEventFromDatabase(DefaultRequest request);

        #endregion Card

    }
}
