/*
 * Declares the web and booking calls: card and message-unit searches that return a QueryObject for
 * a page and page size (0 and 1000 when omitted), camping stay, balance and transaction operations
 * keyed by user and period ids, PIN and password changes, offline-unit version changes, and
 * subscribing to asynchronous server events that GetAsyncEvents reads back. Most calls return an
 * int result code, and this interface does not fix what its values mean.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract.DataObjects;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// The web and booking operations of the service (implemented by WebProvider).
    /// </summary>
    public interface IWebProvider
    {
        QueryObject ElsWebAdmin_SearchCard(string sqlInject, int page = 0, int pageSize = 1000);
        QueryObject ElsWebAdmin_SearchMessageUnit(string sqlInject, int page = 0, int pageSize = 1000);
        int AddExtraBooking(int userId);
        int CampingCheckIn(int fkUser, string startTime);
        int CampingCalculate(int pkPeriod, string endTime);
        int CampingCheckOut(int pkPeriod, string endTime);
        int CampingClear(int pkPeriod);
        int CampingDelete(int pkPeriod);
        int CampingLoadBalance(int fkUser, string time, string text, double sum);
        int CampingCreateTransaction(int fkUser, string time, string text, double sum);
        int SendPreBookings(string units);
        string GetUnitStatesToString(int unit);
        string GetFENVATIAAccessLicUnits();
        void SubscribeToAsyncEvents();
        void UnsubscribeToAsyncEvents();
        List<AsyncServerEvent> GetAsyncEvents();
        int ChangeWebUserPassword(string webUser, string secType, string cryptData);
        int ChangeCardPin(int PkCard, string PinOld, string PinNew);
        int CheckPinPolicy(string PinCode);
        string GenerateRandomToken(int length);
        int ValidateApiSecret(string apikey);
        int IsELSActive();
        int ChangeOfflineUnitVersion(int pkOfflineUnit, int action);
        int BlockCardsIncrementsOfflineUnitVersion(string PkCardList);
        int IsConnectionCallbackReady();
        void ResendEventFromDatabase(int startId, string startDate, int count);
    }
}
