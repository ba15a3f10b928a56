/*
 * Runs the system database's stored procedures, each in the dbo schema and named after the calling
 * method, through a new FenvatiaContext opened from the connection and disposed after each call.
 * Execute builds one EXEC statement from the parameters, binds the procedure's return value to an
 * @Result output and returns it. Methods with output parameters read them back from their
 * SqlParameter objects once Execute returns. ExecuteWithStatus appends a trailing @Status output.
 * GenerateRandomToken touches no database and hex-encodes the bytes from the injected IRcard5000.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DaldaLia.M5.DataAccessContract;

namespace RaEntityFrameDataAccess
{
    /// <summary>
    /// The general procedures of the system's database, one stored procedure per method under the method's name
    /// (inferred: the tree does not name them); its return value is the method's result. The random token comes
    /// from RaServer.
    /// </summary>
    public class GeneralDao : FenvatiaDao, IGeneralDao
    {
        /// <summary>
        /// The injected random source; only GenerateRandomToken uses it.
        /// </summary>
        private readonly IRcard5000 _rcard5000;

        public GeneralDao(IRcard5000 rcard5000)
        {
            _rcard5000 = rcard5000;
        }

        /// <summary>
        /// The EXEC statement lists the parameters without "name =", so they bind to the procedure
        /// by position: the order of the In(...) calls must match the order in which the procedure
        /// declares its parameters.
        /// </summary>
        public int AddExtraBooking(IRaSystemConnection conn, int userId) => Execute(conn, nameof(AddExtraBooking), In("@UserId", userId));
        public int CampingCheckIn(IRaSystemConnection conn, string time, int fkUser) => Execute(conn, nameof(CampingCheckIn), In("@Time", time), In("@FkUser", fkUser));
        public int CampingCalculate(IRaSystemConnection conn, int pkPeriod, string time) => Execute(conn, nameof(CampingCalculate), In("@PkPeriod", pkPeriod), In("@Time", time));
        public int CampingCheckOut(IRaSystemConnection conn, int pkPeriod, string time) => Execute(conn, nameof(CampingCheckOut), In("@PkPeriod", pkPeriod), In("@Time", time));
        public int CampingClear(IRaSystemConnection conn, int pkPeriod) => Execute(conn, nameof(CampingClear), In("@PkPeriod", pkPeriod));
        public int CampingDelete(IRaSystemConnection conn, int pkPeriod) => Execute(conn, nameof(CampingDelete), In("@PkPeriod", pkPeriod));
        /// <summary>
        /// The double sum goes in as it is, and the procedure's parameter type decides how it is
        /// stored.
        /// </summary>
        public int CampingLoadBalance(IRaSystemConnection conn, int fkUser, string time, string text, double sum) => Execute(conn, nameof(CampingLoadBalance), In("@FkUser", fkUser), In("@Time", time), In("@Text", text), In("@Sum", sum));
        public int CampingCreateTransaction(IRaSystemConnection conn, int fkUser, string time, string text, double sum) => Execute(conn, nameof(CampingCreateTransaction), In("@FkUser", fkUser), In("@Time", time), In("@Text", text), In("@Sum", sum));
        public int SendPreBookings(IRaSystemConnection conn, string units) => Execute(conn, nameof(SendPreBookings), In("@Units", units));
        public int ChangeWebUserPassword(IRaSystemConnection conn, string webUser, string secType, string cryptData) => Execute(conn, nameof(ChangeWebUserPassword), In("@WebUser", webUser), In("@SecType", secType), In("@CryptData", cryptData));
        public int ChangeCardPin(IRaSystemConnection conn, int pkCard, string pinOld, string pinNew) => Execute(conn, nameof(ChangeCardPin), In("@PkCard", pkCard), In("@PinOld", pinOld), In("@PinNew", pinNew));
        public int CheckPinPolicy(IRaSystemConnection conn, string pinCode) => Execute(conn, nameof(CheckPinPolicy), In("@PinCode", pinCode));
        public int ValidateApiSecret(IRaSystemConnection conn, string apiKey) => Execute(conn, nameof(ValidateApiSecret), In("@ApiKey", apiKey));
        public int ResendEventFromDatabase(IRaSystemConnection conn, int startId, string startDate, int count) => Execute(conn, nameof(ResendEventFromDatabase), In("@StartId", startId), In("@StartDate", startDate), In("@Count", count));
        public int GetWebDeviceLease(IRaSystemConnection conn, int pkUser, string devId, string clientInfo) => Execute(conn, nameof(GetWebDeviceLease), In("@PkUser", pkUser), In("@DevId", devId), In("@ClientInfo", clientInfo));

        public int GetUnitStatesToString(IRaSystemConnection conn, int unit, out string states)
        {
            SqlParameter output = Out("@States", SqlDbType.NVarChar);
            int result = Execute(conn, nameof(GetUnitStatesToString), In("@Unit", unit), output);
            states = output.Value as string;
            return result;
        }

        public int GetFENVATIAAccessLicUnits(IRaSystemConnection conn, out string xml)
        {
            SqlParameter output = Out("@Xml", SqlDbType.NVarChar);
            int result = Execute(conn, nameof(GetFENVATIAAccessLicUnits), output);
            xml = output.Value as string;
            return result;
        }

        public int IsELSActive(IRaSystemConnection conn, out int status) => ExecuteWithStatus(conn, nameof(IsELSActive), out status);
        public int IsConnectionCallbackReady(IRaSystemConnection conn, out int status) => ExecuteWithStatus(conn, nameof(IsConnectionCallbackReady), out status);
        public int ChangeOfflineUnitVersion(IRaSystemConnection conn, int pkOfflineUnit, int action, out int status) => ExecuteWithStatus(conn, nameof(ChangeOfflineUnitVersion), out status, In("@PkOfflineUnit", pkOfflineUnit), In("@Action", action));
        public int BlockCardsIncrementsOfflineUnitVersion(IRaSystemConnection conn, string pkCardList, out int status) => ExecuteWithStatus(conn, nameof(BlockCardsIncrementsOfflineUnitVersion), out status, In("@PkCardList", pkCardList));

        public int GetWebUserLoginEx(IRaSystemConnection conn, string webUser, string secType, out string clientSecret, out string offset, out int passwordExpired)
        {
            SqlParameter secret = Out("@ClientSecret", SqlDbType.NVarChar), offsetParameter = Out("@Offset", SqlDbType.NVarChar), expired = Out("@PasswordExpired", SqlDbType.Int);
            int result = Execute(conn, nameof(GetWebUserLoginEx), In("@WebUser", webUser), In("@SecType", secType), secret, offsetParameter, expired);
            clientSecret = secret.Value as string;
            offset = offsetParameter.Value as string;
            passwordExpired = expired.Value as int? ?? 0;
            return result;
        }

        public string GetWebPolicy(IRaSystemConnection conn)
        {
            SqlParameter policy = Out("@WebPolicy", SqlDbType.NVarChar);
            Execute(conn, nameof(GetWebPolicy), policy);
            return policy.Value as string;
        }

        /// <summary>
        /// A token of length random bytes from RaServer, as hex digits.
        /// </summary>
        public int GenerateRandomToken(IRaSystemConnection conn, int length, out string token)
        {
            // BitConverter gives "0A-FF" for the bytes {0x0A, 0xFF}, and dropping the dashes gives
            // "0AFF", so the token has 2 * length hex characters; the result is always 0.
            token = BitConverter.ToString(_rcard5000.GetRandomData(conn, length)).Replace("-", "");
            return 0;
        }

        private static int ExecuteWithStatus(IRaSystemConnection conn, string procedure, out int status, params SqlParameter[] parameters)
        {
            SqlParameter output = Out("@Status", SqlDbType.Int);
            // @Status goes after the caller's parameters, which is the position the procedure must
            // give it.
            int result = Execute(conn, procedure, parameters.Concat(new[] { output }).ToArray());
            status = output.Value as int? ?? 0;
            return result;
        }

        private static int Execute(IRaSystemConnection conn, string procedure, params SqlParameter[] parameters)
        {
            var result = Out("@Result", SqlDbType.Int);
            // For In("@Unit", 5) and Out("@States", ...) this builds "@Unit, @States OUTPUT"; the
            // OUTPUT keyword is what lets SQL Server write the value back into the parameter.
            string arguments = string.Join(", ", parameters.Select(p => p.ParameterName + (p.Direction == ParameterDirection.Output ? " OUTPUT" : "")));
            using (var context = CreateContext(conn))
            {
                // @Result is added to the bound parameters but not to the arguments text, because
                // the statement itself assigns it via "EXEC @Result = ...".
                context.Database.ExecuteSqlCommand("EXEC @Result = dbo." + procedure + " " + arguments, parameters.Concat(new[] { result }).ToArray());
            }

            // -1 when @Result has no int value after the call, such as a NULL.
            return result.Value as int? ?? -1;
        }

        /// <summary>
        /// A SqlParameter whose Value is null sends no value, while DBNull.Value sends SQL NULL, so
        /// null arguments reach the procedure as NULL.
        /// </summary>
        private static SqlParameter In(string name, object value) => new SqlParameter(name, value ?? DBNull.Value);

        /// <summary>
        /// Size -1 lets NVarChar outputs return values of any length (nvarchar(max)) instead of
        /// truncating them; Int outputs ignore the size.
        /// </summary>
        private static SqlParameter Out(string name, SqlDbType type) => new SqlParameter(name, type, -1) { Direction = ParameterDirection.Output };
    }
}
