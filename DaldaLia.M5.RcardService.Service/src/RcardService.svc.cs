/*
 * Handles logon, logoff, event subscriptions, a per-session key/value cache and a few lookups for
 * one WCF service instance. LogonWebUser finds or creates a shared operator connection in
 * CachedConnections, looks up the web user, leases the device and stores a CachedUserSession keyed
 * by the new user access token. The instance fields it sets, such as _rcardSystemDao,
 * _operatorAccessToken, _userAccessToken and _userName, are what ValidateRequest checks on every
 * later call, so a logon has to come first. Errors are reported to the client through
 * CreateFailureResponse rather than thrown. Server events reach the client callback through
 * handlers that dispose the instance when forwarding fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using System.ServiceModel;
using System.Collections.Concurrent;
using DaldaLia.M5.RaServerDataAccess;

namespace DaldaLia.M5.RcardService.Service
{
    public partial class RcardService : IAlarmService, IEventService, IRcardService, IRControlService, IGeneralService, IAttendanceService, IDrawingService,
            IRaSystemService, IUnitService, IVideoSystemService, IOfflineUnitService, IAdminBinService, IDatabaseService, IElsWebAdminService, IDisposable
    {
        /// <summary>
        /// Public entry point for API web-user logon. It always asks LogonWebUser to lease the
        /// device, so the ClientInfo sent with it must carry a devid entry.
        /// </summary>
        public LogonResponse LogonUserEx(LogonRequest request)
        {
            return LogonWebUser(request, true);
        }

        /// <summary>
        /// Runs in stages: check the application id, count this web user's cached sessions, take or
        /// create the operator connection, look up the web user, lease the device, then save the
        /// user session. Any stage can stop with a failure response, and some fields of the
        /// response may already be filled by then. With leaseDevice false the device lease stage is
        /// skipped entirely.
        /// </summary>
        private LogonResponse LogonWebUser(LogonRequest request, bool leaseDevice)
        {
            var response = new LogonResponse(request.RequestId);
            // Only the application id and the access token are checked here, not UserCredentials,
            // because _userName is first set further down in this method.
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId | ValidateProperties.AccessToken)) return response;

            try
            {
                var myAppId = request.ApplicationId;
                // Only the two API user application ids may log on this way. Every other client is
                // refused before any cache is read or changed.
                if ((myAppId != M5ApplicationId.M5Application.M5ApiUserRCard) && (myAppId != M5ApplicationId.M5Application.M5ExpiredApiUser))
                {
                    _log.Error("LogonUserEx is only for M5UserAPI calls");
                    CreateFailureResponse(response, $"LogonUserEx is only for M5UserAPI calls");
                    return response;
                }

                #region Counts this web user's cached sessions

                // Finds the least recently used session for this system and web user, so that one
                // can be evicted later. The search starts from DateTime.Now, so only a session
                // whose LastUsed is earlier than now can be picked as the oldest.
                var oldestAccessToken = (string)null;
                var oldestLastUsed = DateTime.Now;
                int count = 0;

                foreach (var c in CachedUserSessions)
                {
                    // The system name is matched ignoring case, but the web user is matched with
                    // case. For example "SYS1"/"anna" matches "sys1"/"anna" but not "sys1"/"Anna".
                    if (c.Value.SystemName.Equals(request.RcardSystem.SystemName, StringComparison.CurrentCultureIgnoreCase) &&
                     c.Value.WebUser.Equals(request.WebUser, StringComparison.CurrentCulture))
                    {
                        count++;
                        if (c.Value.LastUsed < oldestLastUsed)
                        {
                            oldestLastUsed = c.Value.LastUsed;
                            oldestAccessToken = c.Key;
                        }
                    }
                }

                #endregion

                #region Manage the operator connection "cache"
                var rcardSystem = ServiceDtoMapper.FromDataTransferObject(request.RcardSystem);
                // One operator connection is shared by every session with the same system name,
                // operator user name (both ignoring case) and application id. When nothing
                // matches, FirstOrDefault returns a default pair whose Key is null.
                var cachedConnection =
                    CachedConnections.FirstOrDefault(pair => 
                        (pair.Value.RcardSystemDao.RaSystemConnection.SystemName.Equals(request.RcardSystem.SystemName, StringComparison.CurrentCultureIgnoreCase)) &&
                        (pair.Value.RcardSystemDao.RaSystemConnection.UserName.Equals(request.UserName, StringComparison.CurrentCultureIgnoreCase)) && 
                            (pair.Value.ApplicationId == myAppId));

                // The session's events move with its connection: AttachEventHandlers below joins the one it takes.
                DetachEventHandlers();
                if (cachedConnection.Key == null) //Cached operator connection does not exist => create this cached connection
                {
                    // The new GUID becomes both the key of the cache entry and the operator token
                    // that ValidateRequest compares against for clients other than the API ones.
                    _operatorAccessToken = Guid.NewGuid().ToString();
                    // A connection that another cache entry holds (this session took it earlier) stays with that entry.
                    if (CachedConnections.Values.Any(c => c.RcardSystemDao == _rcardSystemDao))
                        _rcardSystemDao = new RcardSystemDao(_log, _languageService);
                    // Logs on with the operator credentials from the request. If it throws, the
                    // outer catch reports the failure and nothing is added to CachedConnections.
                    _rcardSystemDao.Logon(rcardSystem, request.UserName, request.Password, myAppId, true);
                    // The event buffer is built on the connection that just logged on, and the
                    // cache entry below keeps the two together.
                    _eventBufferDao = new EventBufferDao(_rcardSystemDao.RaSystemConnection, _log);
                    CachedConnections.TryAdd(_operatorAccessToken, new CachedConnection
                    {
                        Created = DateTime.Now,
                        LastUsed = DateTime.Now,
                        RcardSystemDao = _rcardSystemDao,
                        EventBufferDao = _eventBufferDao,
                        ApplicationId = request.ApplicationId,
                        Language = request.Language
                    });
                    _log.Info($"M5UserAPI operator '{request.UserName}' logged on");
                }
                else
                {
                    // Reusing the entry refreshes its LastUsed. The session then takes over the
                    // entry's existing DAO and event buffer instead of logging on again.
                    _operatorAccessToken = cachedConnection.Key;
                    //Cached connection already exists => use it
                    CachedConnections[cachedConnection.Key].LastUsed = DateTime.Now;
                    _rcardSystemDao = CachedConnections[cachedConnection.Key].RcardSystemDao;
                    _eventBufferDao = CachedConnections[cachedConnection.Key].EventBufferDao;
                    _userName = _rcardSystemDao.RaSystemConnection.UserName;
                }
                _userName = _rcardSystemDao.RaSystemConnection.UserName;

                // Both fields come from the connection actually in use, which may be a shared
                // connection opened earlier by another session.
                response.UserName = _userName;
                response.SystemName = _rcardSystemDao.GetSystemName();

                #endregion

                // Must run after _rcardSystemDao has been chosen, because the handlers are joined
                // to whichever connection this session ended up with.
                AttachEventHandlers();

                _webUser = request.WebUser;
                _secType = request.SecType;
                _log.Debug($"Login WebUser secType:{_secType}");              
                var clientSecret = "";
                var offset="";               
                // Returns the web user's key and also gives back the client secret, the value
                // later used as the user access token, and a password-expired flag.
                _pkUser = _generalDao.GetWebUserLoginEx(_rcardSystemDao.RaSystemConnection , _webUser, _secType, out clientSecret, out offset, out int passwordExpired);

                response.PkUser = _pkUser;
                response.SecStart = clientSecret;
                response.SecPass = "";
                response.PasswordExpired = passwordExpired;
                // Until the session is saved further down, ValidateRequest compares the API
                // clients' tokens against this empty string.
                _userAccessToken = "";
                _webPolicy=_generalDao.GetWebPolicy(_rcardSystemDao.RaSystemConnection);
                response.WebPolicy = _webPolicy;
                // A key of 0 means the web user was not found. The response is still returned
                // without an error, but it carries SecPass "" and no session is cached for it.
                // Negative keys are reported as a failure.
                if (_pkUser == 0)
                {
                    _log.Debug($"GetWebUserLoginEx webuser: {_webUser} hittades ej, skickar inaktiv token");
                    return response;
                }
                else if (_pkUser < 1)
                {
                    return CreateFailureResponse(response, $"GetWebUserLoginEx failed webuser: {_webUser} felade");
                }

                string clientInfoDevid;
                // Splits ClientInfo into the device id and the remaining entries, which are sent
                // along to the lease call.
                var devid  = GetDeviceId(request.ClientInfo,out clientInfoDevid);
                if (leaseDevice && !string.IsNullOrEmpty(devid))
                {

                    var leaseResult =_generalDao.GetWebDeviceLease(_rcardSystemDao.RaSystemConnection, _pkUser,  devid, clientInfoDevid);
                    // A result of 0 means no lease could be granted under the web policy, and -1
                    // means the call failed. Any other value lets the logon go on.
                    if (leaseResult == 0)
                    {
                        _log.Debug("NoDeviceLease could not be granted, check webpolicy period and count");
                        return CreateFailureResponse(response,
                                                     $"NoDeviceLease could not be granted, check webpolicy period and count");
                    }
                    else if (leaseResult == -1)
                    {
                        _log.Error("GetDeviceLease failed");
                        return CreateFailureResponse(response,
                            $"GetDeviceLease failed, ClientInfo={request.ClientInfo}"); 
                    }
                }
                else if (leaseDevice)
                {
                    _log.Error("LogonUserEx failed, ClientInfo-DeviceId parameter is empty");
                    return CreateFailureResponse(response,
                                                 $"LogonUserEx failed, ClientInfo-devid parameter is empty"); 
                }

                #region Secure webuser cretentials

                // The value is later used both as the user access token and as the key in
                // CachedUserSessions, so anything shorter than 10 characters is refused.
                if (string.IsNullOrEmpty(offset) || offset.Length < 10)
                {
                    _log.Error("Failed webuser login, secPass too short");
                    CreateFailureResponse(response, $"Failed webuser login, secPass too short");
                    return response;
                }

                // The count includes only sessions that existed before this logon. For example,
                // with 11 sessions already cached, the oldest is removed and the new one brings
                // the total back to 11. With exactly 10, nothing is removed and the total becomes
                // 11.
                if (oldestAccessToken != null && count > 10) // Kicks the oldest out... One too many...
                {
                    try
                    {
                        CachedUserSession temp;
                        CachedUserSessions.TryRemove(oldestAccessToken, out temp);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Fills in the response again, now including SecPass, which was left empty in case
                // the logon stopped early.
                response.PkUser = _pkUser;
                response.SecStart = clientSecret;
                response.SecPass = offset;
                _userAccessToken = offset;
                _log.Debug("Save WebUser session");
                // LastUsed is set back in time so that only 20 seconds of
                // UserSessionTimeoutSeconds remain, counted from LastUsed. For example, with a
                // 600-second timeout, LastUsed is set to now minus 580 seconds. TryAdd leaves an
                // existing entry under the same key in place.
                CachedUserSessions.TryAdd(offset, new CachedUserSession
                                                                {
                                                                    OperatorToken = _operatorAccessToken,
                                                                    WebUser = this._webUser,
                                                                    WebPass = "",
                                                                    SystemName = _rcardSystemDao.GetSystemName(),
                                                                    PkUser = _pkUser,
                                                                    Created = DateTime.Now,
                                                                    LastUsed = DateTime.Now.AddSeconds(-(UserSessionTimeoutSeconds - 20)),
                                                                    ClientSecret= request.ClientSecret,
                                                                    ClientInfo= request.ClientInfo,
                                                                    Language= request.Language
                                                                });

                // Only the local copy is cleared. The value stays in _userAccessToken, in the
                // response and as the session key.
                offset = string.Empty;
                _log.Info($"WebUser '{_webUser}' logged on");
                #endregion
            }
            catch (Exception e)
            {
                _log.Debug("Invalid API operator login attempt");
                return CreateFailureResponse(response, e);
            }

            return response;

        }

        /// <summary>
        /// Splits ClientInfo on ';'. The text after a "devid=" prefix is trimmed and returned, and
        /// every other segment is added to leftInfo with a ';' after it. For example "os=x;devid=
        /// D1 ;" gives "D1" and leftInfo "os=x;;" (the trailing empty segment adds its own ';'). If
        /// devid appears more than once, the last one wins, and null or empty input gives "" for
        /// both.
        /// </summary>
        public string GetDeviceId(string clientInfo, out string leftInfo)
        {
            leftInfo = "";
            string devid="";
            if(!string.IsNullOrEmpty(clientInfo))
            {
               var arr= clientInfo.Split(new char[] { ';' });
               foreach(var s in arr)
               {
                   if(s.StartsWith("devid="))
                   {
                      devid = s.Substring(6).Trim(); 

                   }
                   else
                   {
                       leftInfo += s + ";";
                   }
               }
            }

            return devid;
        }

        /// <summary>
        /// Does not call ValidateRequest. It acts on whatever connection this instance already
        /// holds, and any exception, including one from a missing connection, becomes a failure
        /// response.
        /// </summary>
        public LogonResponse DoubleLogon(LogonRequest request)
        {
            var response = new LogonResponse(request.RequestId);

            try
            {
                _rcardSystemDao.DoubleLogin(request.UserName, request.Password);

                response.SystemName = _rcardSystemDao.GetSystemName();
                response.UserName = _rcardSystemDao.RaSystemConnection.UserName;
            }
            catch(Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// When no _rcard5000 is set, the call does nothing and still returns a success response.
        /// </summary>
        public DefaultResponse SubscribeToEvents(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All))
                return response;

            try
            {
                if (_rcard5000 != null)
                {
                    _rcard5000.SubscribeToEvents(_rcardSystemDao.RaSystemConnection);
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// The mirror of SubscribeToEvents: it is also a silent success when no _rcard5000 is set.
        /// </summary>
        public DefaultResponse UnsubscribeToEvents(DefaultRequest request)
        {

            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All))
                return response;

            try
            {
                if (_rcard5000 != null)
                {
                    _rcard5000.UnsubscribeToEvents(_rcardSystemDao.RaSystemConnection);
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// The asynchronous work events are what drive the ServerWorkInfo and ServerAscWorkResult
        /// handlers further down, which forward them to the client callback.
        /// </summary>
        public DefaultResponse SubscribeToAsynWorkEvents(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All))
                return response;

            try
            {
                if (_rcardSystemDao != null)
                {
                    _rcardSystemDao.SubscribeToAsynWorkEvents();
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Skipped without error when no DAO is set, just like the subscribe call.
        /// </summary>
        public DefaultResponse UnsubscribeToAsynWorkEvents(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All))
                return response;

            try
            {
                if (_rcardSystemDao != null)
                {
                    _rcardSystemDao.UnsubscribeToAsynWorkEvents();
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Stops event delivery first, then logs the operator off. If Logoff returns false, the
        /// method returns before the cache entry is removed, and _userName stays set.
        /// </summary>
        public DefaultResponse Logoff(LogoffRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId | ValidateProperties.AccessToken)) return response;
            
            
            try
            {
                if (_rcard5000 != null)
                    _rcard5000.UnsubscribeToEvents(_rcardSystemDao.RaSystemConnection);

                _rcardSystemDao.UnsubscribeToAsynWorkEvents();

                if (!_rcardSystemDao.Logoff())
                    return CreateFailureResponse(response, _languageService.GetText(ErrorMessages.UnableToSignOff));

                // The session's cached connection is logged off with it.
                CachedConnection loggedOff;
                // Removing the entry means a later logon with the same credentials creates a fresh
                // connection instead of reusing this one.
                if (_operatorAccessToken != null)
                    CachedConnections.TryRemove(_operatorAccessToken, out loggedOff);
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            _log.Info($"User '{_userName}' logged off");
            _userName = null;

            return response;
        }

        /// <summary>
        /// Does not call ValidateRequest and always returns success. It drops only the session
        /// stored under this instance's current user token. The operator connection and its cache
        /// entry are left alone.
        /// </summary>
        public DefaultResponse LogoffUser(LogoffRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            _log.Info("UserAccessToken logged off");

            // Removing the session also drops its SessionCache, so values stored with SetCacheData
            // are gone after this call.
            if (_userAccessToken != null && CachedUserSessions.ContainsKey(_userAccessToken))
            {
                try {
                    CachedUserSession tempCachedUserSession;
                    CachedUserSessions.TryRemove(_userAccessToken, out tempCachedUserSession);
                } catch (Exception) {
                }
            }

            _userAccessToken = "";
            _webUser ="";
            _webPass="";

            return response;
        }

        /// <summary>
        /// The permission is looked up on the connection this session holds and then mapped to a
        /// transfer object. This method has no try block, unlike its neighbours.
        /// </summary>
        public SecurityPermissionResponse GetSecurityPermission(SecurityPermissionRequest request)
        {
            var response = new SecurityPermissionResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All)) return response;

            var permission = _rcardSystemDao.GetSecurityPermission(request.Feature);
            response.Permission = ServiceDtoMapper.ToDataTransferObject<SecurityPermissionTransferObject>(permission);

            return response;
        }

        public ServerInfoResponse GetServerInfo(DefaultRequest request)
        {
            var response = new ServerInfoResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All)) return response;
            try
            {
                // Takes the server info string from the connection and also echoes back the system
                // name and the operator user name held by this session.
                response.ServerInfo = new ServerInfoTransferObject
                                      {
                                          ServerInfo = _rcard5000.GetServerInfo(_rcardSystemDao.RaSystemConnection).ServerInfoString
                                      };
                response.SystemName = _rcardSystemDao.GetSystemName();
                response.UserName = _userName;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Reads one value from the session cache of the current user token. Both a session without
        /// a cache and a stored null or empty value give "". A key that was never set leaves
        /// CacheValue as the response created it, still without an error.
        /// </summary>
        public CacheResponse GetCacheData(CacheRequest request)
        {
            CacheResponse response = new CacheResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId | ValidateProperties.AccessToken)) return response;
            try
            {
                if (string.IsNullOrEmpty(request.CacheKey))
                {
                    return CreateFailureResponse(response, "Invalid cache request, no SessionKey");
                }

                // ValidateRequest has already matched the request token to _userAccessToken for
                // API clients, so the lookup here uses the session field rather than the request.
                if (CachedUserSessions.ContainsKey(_userAccessToken))
                {
                    var tempCache = CachedUserSessions[_userAccessToken].SessionCache;
                    if (tempCache == null)
                    {
                        response.CacheValue = "";
                        return response;
                    }
                    if (tempCache.ContainsKey(request.CacheKey))
                    {
                        var tempValue = tempCache[request.CacheKey];
                        if (string.IsNullOrEmpty(tempValue))
                        {
                            response.CacheValue = "";
                            return response;
                        }
                        response.CacheValue = tempValue;
                    }
                }
                else
                {
                    return CreateFailureResponse(response, "Invalid cache request, userAccessToken invalid");
                }
            }
            catch (Exception ex)
            {
                _log.Debug("Exception in GetCacheData");
                return CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Stores one value in the current session's cache. The dictionary is created on first use,
        /// an existing key is overwritten, and the response echoes the key with an empty value.
        /// </summary>
        public CacheResponse SetCacheData(CacheRequest request)
        {
            CacheResponse response = new CacheResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.ApplicationId | ValidateProperties.AccessToken)) return response;
            try
            {
                if (string.IsNullOrEmpty(request.CacheKey))
                {
                    return CreateFailureResponse(response, "Invalid cache request, no SessionKey");
                }

                if (CachedUserSessions.ContainsKey(_userAccessToken))
                {
                    var tempCache = CachedUserSessions[_userAccessToken].SessionCache;
                    if (tempCache == null)
                    {
                        CachedUserSessions[_userAccessToken].SessionCache = new Dictionary<string, string>();
                        CachedUserSessions[_userAccessToken].SessionCache.Add(request.CacheKey, request.CacheValue);
                    }
                    else if (tempCache.ContainsKey(request.CacheKey))
                    {
                        tempCache[request.CacheKey] = request.CacheValue;
                    }
                    else
                    {
                        CachedUserSessions[_userAccessToken].SessionCache.Add(request.CacheKey, request.CacheValue);
                    }

                    response.CacheKey = request.CacheKey;
                    response.CacheValue = "";
                }
                else
                {
                    return CreateFailureResponse(response, "Invalid cache request, userAccessToken invalid");
                }
            }
            catch (Exception ex)
            {
                _log.Debug("Exception in SetCacheData");
                return CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Forwards the server's time ticks to the client. A callback channel that has been aborted
        /// disposes the instance without logging, and any other error is logged before disposing.
        /// </summary>
        private void RcardSystemDaoSystemTimeTick(object sender, SystemTimeTickEventArgs e)
        {
            try
            {
                _rcardServiceCallback.SystemTimeTick(e.SystemTime);
            }
            catch (CommunicationObjectAbortedException)
            {
                this.Dispose();
            }
            catch (Exception ex)
            {
                _log.Error("RcardSystemDaoSystemTimeTick(): " + ex);
                this.Dispose();
            }
        }

        /// <summary>
        /// Any failure to reach the client callback is logged and disposes this service instance.
        /// </summary>
        private void RcardSystemDaoServerWorkInfo(object sender, WorkInfoEventArgs e)
        {
            try
            {
                _rcardServiceCallback.ServerWorkInfoEventRaised(e.Id, e.WorkType, e.Error, e.Param1, e.Param2, e.Param3, e.Param4, e.TextInfo);
            }
            catch (Exception ex)
            {
                _log.Error("RcardSystemDaoServerWorkInfo(): " + ex);
                this.Dispose();
            }
        }

        /// <summary>
        /// Forwards the result of asynchronous server work to the client and, like the other
        /// handlers, disposes the instance if the callback fails.
        /// </summary>
        private void RcardSystemDaoServerAscWorkResult(object sender, AsyncServerEventArgs e)
        {
            try
            {
                _rcardServiceCallback.ServerAscWorkResultEventRaised(e.Id, e.Param, e.Error, e.TextInfo);
            }
            catch (Exception ex)
            {
                _log.Error("RcardSystemDaoServerAscWorkResult(): " + ex);
                this.Dispose();
            }
        }

        

        /// <summary>
        /// Serialises with Newtonsoft.Json. A null input and a serialisation error both give "", so
        /// callers cannot tell them apart from the result.
        /// </summary>
        private string ToJSON<T>(T o)
        {
            if (o == null)
                return "";
            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(o);
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// Checks only the parts selected by the flags. The token is compared with the user token
        /// for the two API application ids and with the operator token for every other id. The
        /// first check that fails writes the error into the response and returns false, so callers
        /// just return that response.
        /// </summary>
        private bool ValidateRequest(RequestBase request, ResponseBase response, ValidateProperties propertiesToValidate)
        {
            if (propertiesToValidate.HasFlag(ValidateProperties.ApplicationId))
            {
                if (request.ApplicationId == M5ApplicationId.M5Application.NotSet)
                {
                    CreateFailureResponse(response, "According to the ApplicationId this is an unknown, and therefor unauthorized, client");
                    return false;
                }
            }

            if (propertiesToValidate.HasFlag(ValidateProperties.AccessToken))
            {
                if ((request.ApplicationId == M5ApplicationId.M5Application.M5ApiUserRCard) ||
                    (request.ApplicationId == M5ApplicationId.M5Application.M5ExpiredApiUser))
                {
                    if (request.AccessToken != _userAccessToken)
                    {
                        CreateFailureResponse(response,
                                              "Invalid or expired UserAccessToken. Call GetToken()");
                        return false;
                    }
                }
                else
                {
                    if (request.AccessToken != (_operatorAccessToken))
                    {
                        CreateFailureResponse(response, "Invalid or expired OperatorAccessToken. Call GetToken()");
                        return false;
                    }
                }
            }
           
            if (propertiesToValidate.HasFlag(ValidateProperties.UserCredentials))
            {
                // _userName is set at logon and cleared by Logoff, so this check fails before
                // logon and after a logoff that succeeded.
                if (_userName == null)
                {
                    CreateFailureResponse(response, "Please login and provide user credentials before accessing these methods.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the exception's message reaches the client and the log. The stack trace is dropped.
        /// </summary>
        private T CreateFailureResponse<T>(T response, Exception exception)
           where T : ResponseBase
        {
            return CreateFailureResponse(response, exception.Message);
        }

        /// <summary>
        /// Marks the response as an error, logs the message and returns the same instance, so
        /// callers can write return CreateFailureResponse(...) in one step.
        /// </summary>
        private T CreateFailureResponse<T>(T response, string message)
            where T : ResponseBase
        {
            response.MessageResponse = MessageResponseType.Error;
            response.Message = message;
            _log.Error(message);
            return response;
        }



        /// <summary>
        /// Domain fills OfflineUnits with every unit of the given domain, and Single fills
        /// OfflineUnit with one unit by id. Any other request type leaves both empty. The catch
        /// block does not return, so a failure ends up at the same final return with its error
        /// already set.
        /// </summary>
        public OfflineUnitResponse GetOfflineUnits(OfflineUnitRequest request)
        {
            var response = new OfflineUnitResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
                return response;

            try
            {
                switch (request.RequestType)
                {
                    case OfflineUnitRequestType.Domain:
                        var list = _offlineUnitDao.GetAllUnitsByDomainId(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.OfflineUnits = ServiceDtoMapper.ToDataTransferObjects(list);
                        break;
                    case OfflineUnitRequestType.Single:
                        var unit = _offlineUnitDao.GetUnitById(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.OfflineUnit = ServiceDtoMapper.ToDataTransferObject(unit);
                        break;
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }
    }
}
