using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using DaldaLia.M5.BusinessLogic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.Rcard5000;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using RaEntityFrameDataAccess;

namespace DaldaLia.M5.RcardService.Service
{
    /// <summary>
    /// The session's start and end: the instance the container builds for one client session, its access tokens,
    /// logon and the events it passes on to the client.
    /// </summary>
    public partial class RcardService
    {
        /// <summary>
        /// The offline units' AES IV and the shared key of the first generation's deployment data: hex strings in the
        /// service's appSettings "OfflineUnitAesIv" and "OfflineUnitSharedKey" (not in the code).
        /// </summary>
        private static readonly byte[] _iv = ReadKey("OfflineUnitAesIv");
        private static readonly byte[] _offlineUnitSharedKey = ReadKey("OfflineUnitSharedKey");

        public RcardService(ILogger log, IRcardSystemDao rcardSystemDao, IVideoSystemDao videoSystemDao, ICentralUnitConnectionDao centralUnitConnectionDao,
            IDomainDao domainDao, IUnitDao unitDao, ICentralUnitDao centralUnitDao, ITerminalBusUnitDao terminalBusUnitDao,
            IDrawingItemIconDao drawingItemIconDao, IObjectRelationFacade objectRelationFacade, IAttendanceAreaFacade attendanceAreaFacade,
            IDrawingFacade drawingFacade, IAlarmFacade alarmFacade, ILanguageService languageService, IRcard5000 rcard5000,
            IAdminBinDao adminBinDao, IAlarmRefDao alarmRefDao, DefaultDao defaultDao, IElsWebAdminDao elsWebAdminDao, IGeneralDao generalDao,
            IAlarmSystemDao alarmSystemDao, IOfflineUnitDao offlineUnitDao)
        {
            _log = log;
            _rcardSystemDao = rcardSystemDao;
            _videoSystemDao = videoSystemDao;
            _centralUnitConnectionDao = centralUnitConnectionDao;
            _domainDao = domainDao;
            _unitDao = unitDao;
            _centralUnitDao = centralUnitDao;
            _terminalBusUnitDao = terminalBusUnitDao;
            _drawingItemIconDao = drawingItemIconDao;
            _objectRelationFacade = objectRelationFacade;
            _attendanceAreaFacade = attendanceAreaFacade;
            _drawingFacade = drawingFacade;
            _alarmFacade = alarmFacade;
            _languageService = languageService;
            _rcard5000 = rcard5000;
            _adminBinDao = adminBinDao;
            _alarmRefDao = alarmRefDao;
            _defaultDao = defaultDao;
            _elsWebAdminDao = elsWebAdminDao;
            _generalDao = generalDao;
            _alarmSystemDao = alarmSystemDao;
            _offlineUnitDao = offlineUnitDao;
            _rcardServiceCallback = OperationContext.Current?.GetCallbackChannel<IRcardServiceCallback>();
        }

        public ServiceVersionResponse GetServiceVersion(ServiceVersionRequest request)
        {
            var response = new ServiceVersionResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId)) return response;

            // The clients compare the contracts' version with their own; the service's assembly is the dependency.
            response.ServiceVersion = typeof(ResponseBase).Assembly.GetName().Version;
            response.DependencyVersion = typeof(RcardService).Assembly.GetName().Version;
            return response;
        }

        public RcardSystemResponse GetRcardSystems(DefaultRequest request)
        {
            var response = new RcardSystemResponse(request.RequestId);
            try
            {
                response.RCardSystems = ServiceDtoMapper.ToDataTransferObjects(_rcardSystemDao.GetRcardSystems()).ToArray();
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Starts the session: every later request must carry this token.
        /// </summary>
        public TokenResponse GetToken(TokenRequest request)
        {
            var response = new TokenResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId)) return response;

            _operatorAccessToken = Guid.NewGuid().ToString();
            response.AccessToken = _operatorAccessToken;
            response.ApplicationId = request.ApplicationId;
            return response;
        }

        /// <summary>
        /// Resumes a web user's session (LogonUserEx) in a new service session: the request's token is the user token.
        /// </summary>
        public TokenResponse GetUserToken(TokenRequest request)
        {
            var response = new TokenResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId)) return response;

            try
            {
                CachedUserSession session;
                CachedConnection connection;
                if (request.AccessToken == null || !CachedUserSessions.TryGetValue(request.AccessToken, out session) ||
                    !CachedConnections.TryGetValue(session.OperatorToken, out connection))
                {
                    return CreateFailureResponse(response, "Invalid or expired UserAccessToken. Call LogonUserEx()");
                }

                session.LastUsed = connection.LastUsed = DateTime.Now;
                _userAccessToken = request.AccessToken;
                _operatorAccessToken = session.OperatorToken;
                _rcardSystemDao = connection.RcardSystemDao;
                _eventBufferDao = connection.EventBufferDao;
                _userName = _rcardSystemDao.RaSystemConnection.UserName;
                _webUser = session.WebUser;
                _pkUser = session.PkUser;
                _language = session.Language;
                _webPolicy = _generalDao.GetWebPolicy(_rcardSystemDao.RaSystemConnection);
                AttachEventHandlers();

                response.AccessToken = _userAccessToken;
                response.PkUser = _pkUser;
                response.WebPolicy = _webPolicy;
                response.ApplicationId = connection.ApplicationId;
                response.Language = session.Language;
                response.ClientSecret = session.ClientSecret;
                response.ClientInfo = session.ClientInfo;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Logs the session's operator on to the system, or takes over a logon of this machine by its guid; RaServer's
        /// refusal comes back as the failure text.
        /// </summary>
        public LogonResponse Logon(LogonRequest request)
        {
            var response = new LogonResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId | ValidateProperties.AccessToken)) return response;

            try
            {
                if (request.IsReusingExistingLogon)
                {
                    _rcardSystemDao.Logon(request.GuidOfExistingSession);
                }
                else
                {
                    _rcardSystemDao.Logon(ServiceDtoMapper.FromDataTransferObject(request.RcardSystem), request.UserName, request.Password, request.ApplicationId, true);
                }

                _userName = _rcardSystemDao.RaSystemConnection.UserName;
                _language = request.Language;
                AttachEventHandlers();

                response.UserName = _userName;
                response.SystemName = _rcardSystemDao.GetSystemName();
                _log.Info($"User '{_userName}' logged on");
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// A web user's logon as LogonUserEx, without a device lease.
        /// </summary>
        public LogonResponse LogonUser(LogonRequest request)
        {
            return LogonWebUser(request, false);
        }

        /// <summary>
        /// Keeps the session's cached connection and user session from the idle timers.
        /// </summary>
        public DefaultResponse Ping(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId | ValidateProperties.AccessToken)) return response;

            CachedConnection connection;
            if (_operatorAccessToken != null && CachedConnections.TryGetValue(_operatorAccessToken, out connection))
            {
                connection.LastUsed = DateTime.Now;
            }

            CachedUserSession session;
            if (!string.IsNullOrEmpty(_userAccessToken) && CachedUserSessions.TryGetValue(_userAccessToken, out session))
            {
                session.LastUsed = DateTime.Now;
            }

            return response;
        }

        /// <summary>
        /// Ends what the session passes on to its client (WCF disposes the instance when the session ends, and the
        /// handlers do when the client cannot be reached); cached connections are left to the timers.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            DetachEventHandlers();
        }

        private bool ValidateRequest(RequestBase request, ResponseBase response)
        {
            return ValidateRequest(request, response, ValidateProperties.All);
        }

        /// <summary>
        /// Passes RaServer's events of the session's connection on to the client, once.
        /// </summary>
        private void AttachEventHandlers()
        {
            DetachEventHandlers();
            _rcard5000.AlarmAdded += Rcard5000AlarmAdded;
            _rcard5000.EventAdded += Rcard5000EventAdded;
            _rcard5000.AttendanceEventAdded += Rcard5000OnAttendanceEventAdded;
            _rcard5000.ExtraEventAdded += Rcard5000OnExtraEventAdded;
            _rcard5000.ZoneStateAdded += Rcard5000AlarmAreaEventAdded;
            _rcardSystemDao.SystemTimeTick += RcardSystemDaoSystemTimeTick;
            _rcardSystemDao.ServerWorkInfoEvents += RcardSystemDaoServerWorkInfo;
            _rcardSystemDao.ServerAscWorkResultEvents += RcardSystemDaoServerAscWorkResult;
        }

        private void DetachEventHandlers()
        {
            _rcard5000.AlarmAdded -= Rcard5000AlarmAdded;
            _rcard5000.EventAdded -= Rcard5000EventAdded;
            _rcard5000.AttendanceEventAdded -= Rcard5000OnAttendanceEventAdded;
            _rcard5000.ExtraEventAdded -= Rcard5000OnExtraEventAdded;
            _rcard5000.ZoneStateAdded -= Rcard5000AlarmAreaEventAdded;
            _rcardSystemDao.SystemTimeTick -= RcardSystemDaoSystemTimeTick;
            _rcardSystemDao.ServerWorkInfoEvents -= RcardSystemDaoServerWorkInfo;
            _rcardSystemDao.ServerAscWorkResultEvents -= RcardSystemDaoServerAscWorkResult;
        }

        private static byte[] ReadKey(string name)
        {
            string hex = ConfigurationManager.AppSettings[name];
            return string.IsNullOrEmpty(hex) ? null : Rcard5000.ConvertHexStringToByteArray(hex);
        }
    }
}
