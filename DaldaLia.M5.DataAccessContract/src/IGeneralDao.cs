/*
 * Declares the general procedure calls that web and API clients make through an
 * IRaSystemConnection. Every method but GetWebPolicy returns an int. The calls that also yield
 * data, such as states, xml, token, status or the login values, hand it back through out
 * parameters, so the caller gets the int and those values from the same call.
 */
namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// The system's general procedures that the web and API clients call: camping and bookings, PINs, web users
    /// and their devices, offline-unit versions, ELS, licensed units. Value results are ints (0 = done).
    /// </summary>
    public interface IGeneralDao
    {
        int AddExtraBooking(IRaSystemConnection conn, int userId);
        /// <summary>
        /// All the camping calls pass times as strings, so the implementation fixes their format,
        /// not the type.
        /// </summary>
        int CampingCheckIn(IRaSystemConnection conn, string time, int fkUser);
        /// <summary>
        /// The calculate, check-out, clear and delete calls key on a period (pkPeriod); check-in,
        /// load-balance and create-transaction key on a user (fkUser).
        /// </summary>
        int CampingCalculate(IRaSystemConnection conn, int pkPeriod, string time);
        int CampingCheckOut(IRaSystemConnection conn, int pkPeriod, string time);
        int CampingClear(IRaSystemConnection conn, int pkPeriod);
        int CampingDelete(IRaSystemConnection conn, int pkPeriod);
        int CampingLoadBalance(IRaSystemConnection conn, int fkUser, string time, string text, double sum);
        int CampingCreateTransaction(IRaSystemConnection conn, int fkUser, string time, string text, double sum);
        /// <summary>
        /// The units are passed as one string rather than as a list.
        /// </summary>
        int SendPreBookings(IRaSystemConnection conn, string units);
        int GetUnitStatesToString(IRaSystemConnection conn, int unit, out string states);
        int GetFENVATIAAccessLicUnits(IRaSystemConnection conn, out string xml);
        int ChangeWebUserPassword(IRaSystemConnection conn, string webUser, string secType, string cryptData);
        int ChangeCardPin(IRaSystemConnection conn, int pkCard, string pinOld, string pinNew);
        int CheckPinPolicy(IRaSystemConnection conn, string pinCode);
        int GenerateRandomToken(IRaSystemConnection conn, int length, out string token);
        int ValidateApiSecret(IRaSystemConnection conn, string apiKey);
        int IsELSActive(IRaSystemConnection conn, out int status);
        int ChangeOfflineUnitVersion(IRaSystemConnection conn, int pkOfflineUnit, int action, out int status);
        /// <summary>
        /// The cards are passed as a single string (pkCardList), and a result comes back through
        /// status as well as through the return value.
        /// </summary>
        int BlockCardsIncrementsOfflineUnitVersion(IRaSystemConnection conn, string pkCardList, out int status);
        int IsConnectionCallbackReady(IRaSystemConnection conn, out int status);
        int ResendEventFromDatabase(IRaSystemConnection conn, int startId, string startDate, int count);
        /// <summary>
        /// Returns several login values at once, through the clientSecret, offset and
        /// passwordExpired out parameters.
        /// </summary>
        int GetWebUserLoginEx(IRaSystemConnection conn, string webUser, string secType, out string clientSecret, out string offset, out int passwordExpired);
        string GetWebPolicy(IRaSystemConnection conn);
        int GetWebDeviceLease(IRaSystemConnection conn, int pkUser, string devId, string clientInfo);
    }
}
