/*
 * Wraps a RaServer COM client connection: it lists systems, logs on and off, reports operator,
 * system name, time and table permissions, and relays server events as .NET events. Every
 * RaCliConnection is constructed through one shared Dispatcher thread, which RaCliCOMDispatcher
 * creates on first use. A successful Logon stores the open connection and replaces the
 * RaSystemConnection, and most queries return a default (-1, "", false) while no connection is
 * stored. Between SubscribeToAsynWorkEvents and UnsubscribeToAsynWorkEvents, GetSystemTime returns
 * the time the server last pushed instead of asking the server. COM failures during login are
 * rethrown as ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using DaldaLia.M5.DataAccessContract.Threading;
using RACLILib;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using SystemResources;
using RaTable = RACLILib.RaTables;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class RcardSystemDao : IRcardSystemDao
    {
        /// <summary>
        /// Fixed to the loopback address in the constructor; used by GetRcardSystems and the
        /// user/password Logon, but not by Logon by GUID.
        /// </summary>
        private readonly string _raServerIpAdress;
        /// <summary>
        /// Null until a Logon succeeds and again after a successful Logoff; the null checks below
        /// treat it as the logged-in flag.
        /// </summary>
        private RaCliConnection _connection;
        /// <summary>
        /// Starts as a default instance without a client connection and is replaced on each
        /// successful Logon; Logoff leaves it as it is.
        /// </summary>
        private RaSystemConnection _raSystemConnection;
        private readonly ILogger _log;
        private readonly ILanguageService _languageService;
        /// <summary>
        /// Written only by the server time event, so it holds default(DateTime) until the first
        /// tick arrives after subscribing.
        /// </summary>
        private DateTime _lastSystemTime;
        private bool _useServerTimeEvent;
        /// <summary>
        /// Static, so one dispatcher thread serves every RcardSystemDao in the process.
        /// </summary>
        private static Dispatcher _raCliCOMDispatcher;

        public event EventHandler<SystemTimeTickEventArgs> SystemTimeTick;
        public event EventHandler<WorkInfoEventArgs> ServerWorkInfoEvents;
        public event EventHandler<AsyncServerEventArgs> ServerAscWorkResultEvents;

        public Dispatcher RaCliCOMDispatcher
        {
            get
            {
                // On first use, a new thread stores its own Dispatcher in the field, signals, and
                // then runs that dispatcher's message loop inside Dispatcher.Run.
                if (_raCliCOMDispatcher == null)
                {
                    var dispatcherReadyEvent = new ManualResetEvent(false);
                    var t = new Thread(() =>
                    {
                        _raCliCOMDispatcher = Dispatcher.CurrentDispatcher;
                        dispatcherReadyEvent.Set();
                        Dispatcher.Run();
                    });
                    t.Start();
                    // Blocks until the new thread has stored its dispatcher; without this wait the
                    // getter could return null.
                    dispatcherReadyEvent.WaitOne();
                }

                return _raCliCOMDispatcher;
            }
            set { _raCliCOMDispatcher = value; }
        }

        public IRaSystemConnection RaSystemConnection
        {
            get { return _raSystemConnection; }
        }

        #region Constructor

        public RcardSystemDao(ILogger log, ILanguageService languageService)
        {
            _log = log;
            _languageService = languageService;

            _raServerIpAdress = "127.0.0.1"; // Use local IP address to be a 100% sure to use the same COM-server as application
            _connection = null;
            _raSystemConnection = new RaSystemConnection(this, null, true); // Creates default connection
        }

        #endregion

        #region Connection

        /// <summary>
        /// Creates a <see cref="RaCliConnection"/> instance using
        /// the initialized <see cref="Dispatcher"/>-instance instead
        /// of calling the constructor directly the constructor is
        /// called from <see cref="Dispatcher"/> to ensure that
        /// <see cref="RaCliConnection"/> is initialized on the
        /// right thread.
        /// </summary>
        /// <returns>A new <see cref="RaCliConnection"/> instance</returns>
        public RaCliConnection CreateRaCliConnectionSafe()
        {
            // Invoke blocks until the lambda has run on the dispatcher thread and hands back the
            // constructed object.
            return RaCliCOMDispatcher.Invoke(() => new RaCliConnection());
        }

        /// <summary>
        /// Gets the available systems
        /// </summary>
        /// <returns>A list of <see cref="RcardSystem"/></returns>
        public List<RcardSystem> GetRcardSystems()
        {
            var systems = new List<RcardSystem>();
            object systemsObj = null;

            try
            {
                // Uses a throwaway connection that is never stored; SystemNames fills the ref
                // argument with an object array, and each element becomes an RcardSystem through
                // ToString.
                CreateRaCliConnectionSafe().SystemNames(ref systemsObj, _raServerIpAdress);
                if (systemsObj != null)
                {
                    // Cast and add to list
                    systems.AddRange(((object[])systemsObj).Select(systemName => new RcardSystem { SystemName = systemName.ToString() }));
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and an empty list is returned, so callers see the same
                // result as a server with no systems.
                _log.Error("Failed to connect to RaServer at " + _raServerIpAdress + ". Error=" + e);
            }

            return systems;
        }

        /// <summary>
        /// Calls 'OpenVerifyDualLogin' on the RaCliConnection and hence logs in to the selected system (choosen with 'Logon') 
        /// </summary>
        /// <param name="userName">RA username</param>
        /// <param name="password">RA password</param>
        public void DoubleLogin(string userName, string password)
        {
            try
            {
                // Works on the connection stored by Logon, so a Logon must have succeeded first.
                _connection.OpenVerifyDualLogin(userName, password);

                var sysConn = RaSystemConnection as RaSystemConnection;
                if (sysConn != null)
                {
                    // Reloads the system connection's data after the dual login; the as-cast skips
                    // this when the property holds a different IRaSystemConnection implementation.
                    sysConn.InitRaCliData();
                }
            }
            catch (COMException ex)
            {
                _log.Error(ex);
                // Only COMException is translated; any other exception type passes through
                // unchanged.
                throw new ApplicationException(ex.Message);
            }
        }

        /// <summary>
        /// Gets the ra-server language number for the current language.
        /// </summary>
        /// <returns></returns>
        private int GetRaCliLanguageInt()
        {
            // Example: with no language service the result is 0; Danish gives 3; a language
            // without a case keeps 0, the same value as Arabic.
            if (_languageService == null)
            {
                return 0;
            }

            var lang = 0;
            switch (_languageService.CurrentLanguage.Language)
            {
                case Language.Arabic:
                    lang = 0;
                    break;
                case Language.Urdu:
                    lang = 1;
                    break;
                case Language.English:
                    lang = 2;
                    break;
                case Language.Danish:
                    lang = 3;
                    break;
                case Language.Swedish:
                    lang = 4;
                    break;
            }
            return lang;
        }

        /// <summary>
        /// Logs in to the selected system.
        /// Also creates a new <see cref="RaSystemConnection"/> instance.
        /// </summary>
        /// <param name="systemGuid"></param>
        public void Logon(string systemGuid)
        {
            // Opens by GUID with no events requested, passing the empty string and -1 as given.
            Logon(connection => connection.OpenByGuid(RaEventType.raEvNothing, systemGuid, "", -1));
        }

        /// <summary>
        /// Logs in to the system as the given operator; the connection gets RaServer's events when wantEvents is set.
        /// </summary>
        public void Logon(RcardSystem system, string userName, string password, M5ApplicationId.M5Application applicationId, bool wantEvents)
        {
            // wantEvents picks raAll over raEvNothing; the system is chosen by name on the
            // loopback server.
            Logon(connection => connection.Open(wantEvents ? RaEventType.raAll : RaEventType.raEvNothing, system.SystemName, _raServerIpAdress, userName, password, -1));
        }

        /// <summary>
        /// Shared steps for both public Logon overloads; open performs the actual COM open call on
        /// a freshly created connection.
        /// </summary>
        private void Logon(Action<RaCliConnection> open)
        {
            try
            {
                var connection = CreateRaCliConnectionSafe();
                // _connection is set only after the connection is open, so a failed logon leaves any
                // earlier connection and system connection in place.
                open(connection);
                _connection = connection;
                // The new RaSystemConnection gets the language service, unlike the default one
                // made in the constructor.
                _raSystemConnection = new RaSystemConnection(this, _connection, _languageService, true);
            }
            catch (COMException ex)
            {
                _log.Error(ex);
                // Errors are mapped in order: this one COM error code gets the MaxConnectedUser
                // text, then any non-blank COM message is used, and otherwise the generic text is
                // formatted with the code. Example: an empty message with code N yields
                // UnknownErrorWithErrorCode filled with N.
                if (ex.ErrorCode == unchecked((int)0xA0041011))
                {
                    throw new ApplicationException(_languageService.GetText(TextTranslations.MaxConnectedUser));
                }

                if (!string.IsNullOrWhiteSpace(ex.Message))
                {
                    throw new ApplicationException(ex.Message);
                }

                throw new ApplicationException(_languageService.GetText(TextTranslations.UnknownErrorWithErrorCode, ex.ErrorCode));
            }
        }

        /// <summary>
        /// Logs off the currently logged in ra-server...
        /// </summary>
        /// <returns>Success?</returns>
        public bool Logoff()
        {
            // Being already logged off counts as success, so repeated calls return true.
            if (_connection == null)
            {
                return true;
            }

            try
            {
                _connection.Close();
                // Releases the COM wrapper before clearing the field; if Close throws, _connection
                // stays set and false is returned.
                if (Marshal.IsComObject(_connection)) Marshal.ReleaseComObject(_connection);
                _connection = null;
                return true;
            }
            catch (COMException ex)
            {
                _log.Error(ex);
                return false;
            }
        }

        #endregion

        #region Access to wrapped data

        /// <summary>
        /// Gets the operator id of the currently logged in operator, or -1 if no operator is logged in.
        /// </summary>
        /// <returns></returns>
        public int GetOperatorId()
        {
            // Returns -1 when no connection is stored, even though _raSystemConnection still holds
            // an instance.
            if (_connection == null)
            {
                return -1;
            }

            return _raSystemConnection.OperatorId;
        }

        /// <summary>
        /// Gets the name of the currently logged in system, or "" if no system is logged in.
        /// </summary>
        /// <returns></returns>
        public string GetSystemName()
        {
            if (_connection == null)
            {
                return "";
            }

            return _raSystemConnection.SystemName;
        }

        /// <summary>
        /// Gets the permissions for a feature of the currently logged in operator.
        /// </summary>
        public SecurityPermission GetSecurityPermission(ApplicationFeature feature)
        {
            const RaPermissionTypes readPermission = RaPermissionTypes.RaDbPermissionRead;
            const RaPermissionTypes writePermission = RaPermissionTypes.RaDbPermissionWrite;
            const RaPermissionTypes addPermission = RaPermissionTypes.RaDbPermissionAdd;
            const RaPermissionTypes deletePermission = RaPermissionTypes.RaDbPermissionDelete;

            var table = FeatureToTable(feature);
            // The administrator object is dynamic, so CheckTablePermissions and RaSecurityGroups
            // are resolved at run time; each of the four permission types is checked with a
            // separate call.
            dynamic admin = _connection.GetRaAdministratorObject();
            var aPerm = admin.CheckTablePermissions(admin.RaSecurityGroups, table, addPermission);
            var rPerm = admin.CheckTablePermissions(admin.RaSecurityGroups, table, readPermission);
            var wPerm = admin.CheckTablePermissions(admin.RaSecurityGroups, table, writePermission);
            var dPerm = admin.CheckTablePermissions(admin.RaSecurityGroups, table, deletePermission);
            // The explicit enum cast converts the RACLILib table value to SystemResources.RaTable
            // by its underlying number.
            return new SecurityPermission(feature, (SystemResources.RaTable)table, aPerm, rPerm, wPerm, dPerm);
        }

        /// <summary>
        /// Gets the current time from the server.
        /// </summary>
        /// <returns></returns>
        public DateTime GetSystemTime()
        {
            // While subscribed, this answers from the cached event value without a server round
            // trip.
            if (_useServerTimeEvent)
            {
                return _lastSystemTime;
            }

            if (_connection == null)
            {
                throw new NullReferenceException("RaCliConnection is null!");
            }

            return RaTimeStampHelper.Parse(_connection.GetSystemTime());
        }

        public bool CheckRaConnection()
        {
            if (_connection == null)
            {
                return false;
            }

            try
            {
                // The time request serves as a liveness probe: an empty string or any exception
                // both count as not connected.
                if (string.IsNullOrEmpty(_connection.GetSystemTime()))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Handling events from Ra (calls main thread)

        /// <summary>
        /// A parse failure leaves _lastSystemTime unchanged; parse errors and subscriber exceptions
        /// are logged and not rethrown to the COM event source.
        /// </summary>
        private void RaCliOnServerTimeEvent(String time)
        {
            try
            {
                var newTime = RaTimeStampHelper.Parse(time);
                _lastSystemTime = newTime;
                SystemTimeTick?.Invoke(this, new SystemTimeTickEventArgs(newTime));
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }

        /// <summary>
        /// Public, so callers can raise the event directly; the private handler below forwards COM
        /// events here. Subscriber exceptions are logged and swallowed.
        /// </summary>
        public void OnServerWorkInfoEvent(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo)
        {
            try
            {
                _log.Debug("RaCliOnServerWorkInfoEvent: " + id);
                ServerWorkInfoEvents?.Invoke(this, new WorkInfoEventArgs(id, workType, error, param1, param2, param3, param4, textInfo));
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }

        public void OnServerAscWorkResultEvent(int id, int param1, int error, string textInfo)
        {
            try
            {
                _log.Debug("RaCliOnServerAscWorkResultEvent: " + id);
                ServerAscWorkResultEvents?.Invoke(this, new AsyncServerEventArgs(id, param1, error, textInfo));
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }

        /// <summary>
        /// Adapters whose signatures match the COM connection's event delegates.
        /// </summary>
        private void RaCliOnServerWorkInfoEvent(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo)
        {
            OnServerWorkInfoEvent(id, workType, error, param1, param2, param3, param4, textInfo);
        }

        private void RaCliOnServerAscWorkResultEvent(int id, int param1, int error, string textInfo)
        {
            OnServerAscWorkResultEvent(id, param1, error, textInfo);
        }

        /// <summary>
        /// Does nothing without a connection, so it must follow a Logon. The handlers attach only
        /// to the current connection; a connection created by a later Logon starts with none of
        /// them.
        /// </summary>
        public void SubscribeToAsynWorkEvents()
        {
            if (_connection == null)
            {
                return;
            }

            _connection.ServerWorkInfo += RaCliOnServerWorkInfoEvent;
            _connection.ServerAscWorkResult += RaCliOnServerAscWorkResultEvent;
            _connection.ServerTime += RaCliOnServerTimeEvent;
            _useServerTimeEvent = true;
        }

        /// <summary>
        /// Detaches from the currently stored connection. After Logoff the field is null, so the
        /// method returns early and _useServerTimeEvent keeps its value.
        /// </summary>
        public void UnsubscribeToAsynWorkEvents()
        {
            if (_connection == null)
            {
                return;
            }

            _connection.ServerWorkInfo -= RaCliOnServerWorkInfoEvent;
            _connection.ServerAscWorkResult -= RaCliOnServerAscWorkResultEvent;
            _connection.ServerTime -= RaCliOnServerTimeEvent;
            _useServerTimeEvent = false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Converts a system resource feature to a ra table.
        /// </summary>
        private static RaTable FeatureToTable(ApplicationFeature feature)
        {
            // Two features each share one table: UnitIdent and Unit map to units, and Drawing and
            // DrawingsOverview map to drawings.
            switch (feature)
            {
                case ApplicationFeature.Statewindows:
                    return RaTable.RA_TG_NR_STATEWINDOWS;

                case ApplicationFeature.UnitIdent:
                case ApplicationFeature.Unit:
                    return RaTable.RA_TG_NR_UNITS;

                case ApplicationFeature.Drawing:
                case ApplicationFeature.DrawingsOverview:
                    return RaTable.RA_TG_NR_DRAWINGS;

                default:
                    // Any new ApplicationFeature needs a case here before GetSecurityPermission
                    // can be used for it.
                    throw new ApplicationException("Unknown application feature");
            }
        }

        /// <summary>
        /// Sets RaLang on a new RaCliUtils object to the number from GetRaCliLanguageInt.
        /// </summary>
        private void SetRaCliLanguage()
        {
            var o = new RaCliUtils();
            o.RaLang = GetRaCliLanguageInt();
        }

        #endregion

        #region Translations

        /// <summary>
        /// Text keys passed to ILanguageService.GetText for Logon's error messages.
        /// </summary>
        private enum TextTranslations
        {
            MaxConnectedUser = 59552,
            UnknownErrorWithErrorCode = 59553
        }

        #endregion
    }
}
