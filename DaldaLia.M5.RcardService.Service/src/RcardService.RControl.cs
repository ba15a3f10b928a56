/*
 * Implements one part of a service class that answers many request interfaces and keeps a static
 * cache of system connections and operator user sessions. A static constructor starts two timers.
 * Every minute one drops connections that have been idle for 20 minutes or more, or whose Ra
 * connection check fails. Every 10 seconds the other drops user sessions that have timed out or
 * whose OperatorToken no longer has a cached connection, so removing a connection also removes its
 * sessions on the next session pass. Most instance methods follow one pattern: build a response
 * with the request id, validate it, call a DAO with RaSystemConnection, map the result to transfer
 * objects, and turn exceptions into a failure response.
 */
using AutoMapper;
using Newtonsoft.Json;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.LanguageServices;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Timers;
using System.Resources;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.UsageCounterContract;
using System.Diagnostics;
using System.ServiceModel;

namespace DaldaLia.M5.RcardService.Service
{
    public partial class RcardService : IAlarmService, 
                                IEventService, 
                                IRcardService,
                                IRControlService,
                                IGeneralService,
                                IAttendanceService,
                                IDrawingService,
                                IRaSystemService,
                                IUnitService,
                                IVideoSystemService,
                                IOfflineUnitService,
                                IAdminBinService,
                                IDatabaseService,
                                IElsWebAdminService,
                                IDisposable
    {
        #region Cached connection stuff

        /// <summary>
        /// A static constructor runs once for the type, so both timers are shared by every instance
        /// of the service. They are held only in locals and reached later only through the sender
        /// argument of their Elapsed handlers.
        /// </summary>
        static RcardService()
        {
            // Timer to check connection state each minute  
            var controlTimer = new Timer(1000 * 60); // one minute
            // With no SynchronizingObject set, System.Timers.Timer raises Elapsed on a thread-pool
            // thread, so this handler can run at the same time as service calls that read or add
            // cached connections.
            controlTimer.Elapsed += Elapsed;
            // Setting Enabled starts the timer. AutoReset keeps its default of true, so it fires
            // again every interval until a handler disables it.
            controlTimer.Enabled = true;

            // Timer to check user session state ever 10'th second 
            var controlTimerUserSession = new Timer(1000 * 10); // 10 seconds
            controlTimerUserSession.Elapsed += ElapsedUser;
            controlTimerUserSession.Enabled = true;
        }

        /// <summary>
        /// Checks if any conenctions should be closed
        /// </summary>
        private static void Elapsed(object sender, ElapsedEventArgs e)
        {
            ((Timer)sender).Enabled = false;  // Disable timer while processing
            // The finally block turns the timer back on even when Logoff or CheckRaConnection
            // throws. Such an exception still ends this pass early, and the keys gathered so far
            // are not removed until a later pass finds them again.
            try
            {

            // Keys are collected first and removed in a second loop, so the dictionary is not
            // changed by this code while it is being enumerated.
            var keysToRemove = new List<string>();

            foreach (var cachedConnection in CachedConnections)
            {
                // Uses local wall-clock time. Example: LastUsed 10:00, now 10:21, so 21 minutes is
                // at least 20, and the connection is logged off and dropped. At 10:19 it would be
                // kept and checked.
                if ((DateTime.Now - cachedConnection.Value.LastUsed).TotalMinutes >= 20) // 20 minutes
                {
                    // Only idle connections are logged off. Connections dropped because the Ra
                    // check failed are removed without a Logoff call.
                    cachedConnection.Value.RcardSystemDao.Logoff();
                    keysToRemove.Add(cachedConnection.Key);
                    // Skips the Ra connection check for a connection that is already being
                    // removed.
                    continue;
                }

                // Check if ra connection is good
                if (!cachedConnection.Value.RcardSystemDao.CheckRaConnection())
                {
                    // Removing the connection here also causes every user session whose
                    // OperatorToken is this key to be dropped on the next user-session pass.
                    keysToRemove.Add(cachedConnection.Key);
                    continue;
                }
            }

            foreach (var key in keysToRemove)
            {
                try
                {
                    CachedConnection cachedConnection;
                    // The removed value is discarded and nothing further is called on it. If the
                    // key has already gone, TryRemove returns false instead of throwing.
                    CachedConnections.TryRemove(key, out cachedConnection);
                }
                catch (Exception)
                {
                    // ignore
                }
            }

            }
            finally
            {
                ((Timer)sender).Enabled = true; // Enable again for new round
            }
        }

        /// <summary>
        /// Checks if we should clear user session (operatorsession)
        /// </summary>
        private static void ElapsedUser(object sender, ElapsedEventArgs e)
        {
            ((Timer)sender).Enabled = false;  // Disable timer while processing

            // Same two-phase pattern as the connection pass: gather keys while enumerating, then
            // remove them afterwards.
            var keysToRemove = new List<string>();

            foreach (var cachedUserSession in CachedUserSessions)
            {
                // The limit comes from UserSessionTimeoutSeconds. Example with a 300-second limit:
                // LastUsed 10:00:00, checked at 10:05:05, gives 305 seconds, so the session is
                // removed.
                if ((DateTime.Now - cachedUserSession.Value.LastUsed).TotalSeconds >= UserSessionTimeoutSeconds) // 300 seconds
                {
                    keysToRemove.Add(cachedUserSession.Key);
                    continue;
                }

                // OperatorToken is the key of the session's cached connection. Because this pass
                // runs every 10 seconds, a session can outlive its pruned connection by roughly
                // one interval plus processing time.
                if (!CachedConnections.ContainsKey(cachedUserSession.Value.OperatorToken))
                {
                    keysToRemove.Add(cachedUserSession.Key);
                    continue;
                }
            }

            foreach (var key in keysToRemove)
            {
                try
                {
                    CachedUserSession removedSession;
                    // The removed session object is discarded. Removing an already missing key
                    // only makes TryRemove return false.
                    CachedUserSessions.TryRemove(key, out removedSession);
                }
                catch (Exception)
                {
                    // ignore
                }
            }

            ((Timer)sender).Enabled = true; // Enable again for new round
        }

        #endregion

        #region General

        /// <summary>
        ///     Validate Apikey
        /// </summary>
        /// <returns>
        ///     The valid the apikey response
        /// </returns>
        public DefaultResponse ValidateApiSecret(DefaultRequest request)
        {
            // The response is created before validation, so every return path, including a failed
            // validation, carries the caller's RequestId.
            var response = new DefaultResponse(request.RequestId);

            // When validation fails, the response as ValidateRequest left it is returned unchanged
            // and no DAO call is made. Every method below follows this same guard.
            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // When no apikey parameter is sent, an empty string is passed on, so deciding
                // whether it is valid is left entirely to the DAO.
                var apikey = "";
                if (request.Parameters.ContainsKey("apikey"))
                {
                    // The cast throws InvalidCastException if Data is not a string. The catch
                    // below turns that into a failure response.
                    apikey = (string)request.Parameters["apikey"].Data;
                }

                // Whatever the DAO returns is placed directly in Data without mapping.
                response.Data = this._generalDao.ValidateApiSecret(this._rcardSystemDao.RaSystemConnection, apikey);
            }
            catch (Exception ex)
            {
                // The exception becomes a failure response on the same response object, so the
                // caller receives it instead of an unhandled exception.
                CreateFailureResponse(response, ex);
            }

            return response;
        }
        #endregion

        #region Els web admin

        /// <summary>
        ///     Get a value if els is active
        /// </summary>
        /// <param name="request">The type request</param>
        /// <returns>The rcard response</returns>
        public DefaultResponse IsELSActive(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Status starts at 0 and is only reported when the DAO call succeeds.
                int status = 0;

                // Data is set only when the DAO returns 0. Any other return code leaves Data at
                // its default and does not mark the response as failed.
                if (this._generalDao.IsELSActive(this._rcardSystemDao.RaSystemConnection, out status) == 0)
                {
                    response.Data = status;
                }

            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }
        #endregion

        #region Offline units

        /// <summary>
        ///     Change the offline unit version, increment or decrement
        /// </summary>
        /// <param name="request">The type request</param>
        /// <returns>The rcard response</returns>
        public DefaultResponse ChangeOfflineUnitVersion(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                int status = 0;
                int pkOfflineUnit = 0;
                // A missing pkofflineunit or action parameter is sent to the DAO as 0.
                int action = 0;

                if (request.Parameters.ContainsKey("pkofflineunit"))
                {
                    // Unboxing with (int) needs Data to hold a boxed int. A long or a string
                    // throws InvalidCastException, which the catch turns into a failure response.
                    pkOfflineUnit = (int)request.Parameters["pkofflineunit"].Data;
                }

                if (request.Parameters.ContainsKey("action"))
                {
                    action = (int)request.Parameters["action"].Data;
                }

                // The out status is reported only on a 0 return code, as in IsELSActive.
                if (this._generalDao.ChangeOfflineUnitVersion(this._rcardSystemDao.RaSystemConnection, pkOfflineUnit, action, out status) == 0)
                {
                    response.Data = status;
                }

            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        ///     Block cards, increments offline unit versions
        /// </summary>
        /// <param name="request">The type request</param>
        /// <returns>The rcard response</returns>
        public DefaultResponse BlockCardsIncrementsOfflineUnitVersion(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                int status = 0;
                // The card keys travel as one string in whatever format the DAO expects. A missing
                // pkcardlist parameter sends an empty string.
                string pkCards = "";

                if (request.Parameters.ContainsKey("pkcardlist"))
                {
                    pkCards = (string)request.Parameters["pkcardlist"].Data;
                }

                // Data receives the status only when the DAO returns 0.
                if (this._generalDao.BlockCardsIncrementsOfflineUnitVersion(this._rcardSystemDao.RaSystemConnection, pkCards, out status) == 0)
                {
                    response.Data = status;
                }

            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }
        #endregion
        #region Database and callbacks

        /// <summary>
        ///     Get a value if any callback connection is ready
        /// </summary>
        /// <param name="request">The type request</param>
        /// <returns>The rcard response</returns>
        public DefaultResponse IsConnectionCallbackReady(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                int status = 0;
                
                // The status is reported only on a 0 return code. Otherwise Data keeps its
                // default.
                if (this._generalDao.IsConnectionCallbackReady(this._rcardSystemDao.RaSystemConnection, out status) == 0)
                {
                    response.Data = status;
                }

            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        ///     Resend events
        /// </summary>
        /// <param name="request">The type request</param>
        /// <returns>The rcard response</returns>
        public DefaultResponse ResendEventFromDatabase(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            // get start date to retrieve database events
            int startId = 0;
            // These parameters are read before the try block, so an invalid cast here escapes this
            // method instead of becoming a failure response.
            string startDateTime = "";
            int count = 0;

            // Each missing parameter keeps its default: startId 0, startDateTime empty, count 0.
            // How those defaults are read is up to the DAO.
            if (request.Parameters.ContainsKey("startId"))
            {
                startId = (int)request.Parameters["startId"].Data;
            }


            if (request.Parameters.ContainsKey("startDate"))
            {
                startDateTime = (string)request.Parameters["startDate"].Data;
            }

            if (request.Parameters.ContainsKey("count"))
            {
                count = (int)request.Parameters["count"].Data;
            }

            try
            {
                // When _generalDao is null the resend is skipped and a response with no failure
                // set is returned.
                if (this._generalDao != null)
                {
                    // Nothing from the DAO is put into the response, so success means only that no
                    // exception was thrown.
                    this._generalDao.ResendEventFromDatabase(this._rcardSystemDao.RaSystemConnection, startId, startDateTime, count);
                }
            }
            catch (Exception e)
            {
                // Unlike most methods here, the failure response is returned straight from the
                // catch. The result is the same because response is the same object.
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        #endregion

        #region IRcontrol Members

        /// <summary>
        ///     Call this operation to send a control command to a unit.
        /// </summary>
        /// <param name="request">The control unit request</param>
        /// <returns>A control response</returns>
        public DefaultResponse ControlUnit(ControlUnitRequest request)
        {
            var response = new DefaultResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // The raw command text from the request is passed through unchanged. A null
                // RcontrolObject throws NullReferenceException, which the catch below turns into a
                // failure response.
                this._rcard5000.ControlUnit(this._rcardSystemDao.RaSystemConnection, request.RcontrolObject.RaCliCommand);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        #endregion

        #region IRControlService Members

        /// <summary>
        ///     Call this operation to get the event windows.
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>The event windows response</returns>
        public EventWindowsResponse GetEventWindows(DefaultRequest request)
        {
            var response = new EventWindowsResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // The current operator id from the system DAO is passed along with the connection,
                // and the resulting windows are mapped to transfer objects.
                response.EventWindows =
                    ServiceDtoMapper.ToDataTransferObjects(this._rcard5000.GetAllEventWindows(this._rcardSystemDao. RaSystemConnection, this._rcardSystemDao.GetOperatorId()));
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        #endregion

        #region Connection interface

        /// <summary>
        /// Get all connections
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns><see cref="SystemTreeConnectionResponse"/></returns>
        public SystemTreeConnectionResponse GetSystemTreeConnections(DefaultRequest request)
        {
            var response = new SystemTreeConnectionResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                var connections = this._rcard5000.GetSystemTreeConnections(this._rcardSystemDao.RaSystemConnection);
                // Select is lazy. ToArray inside the try forces the enumeration there, so errors
                // raised while the DAO result is enumerated are also caught. The entity Id becomes
                // ConnectionId.
                response.SystemTreeConnections = connections.Select(con => new DataTransferObjects.SystemTreeConnectionTransferObject { ConnectionId = con.Id, SystemId = con.SystemId, Name = con.Name }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        ///     Get all alarm refs
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>The alarmref response</returns>
        public AlarmRefResponse GetAllAlarmRefs(DefaultRequest request)
        {
            var response = new AlarmRefResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                var items = this._alarmRefDao.Read(this._rcardSystemDao.RaSystemConnection);
                // Only AlarmAreaId, Id and UnitId are copied into each transfer object. Other
                // entity fields are not sent.
                response.AlarmRefs = items.Select(alarmRef => new DataTransferObjects.AlarmRefTransferObject { AlarmAreaId = alarmRef.AlarmAreaId, Id = alarmRef.Id, UnitId = alarmRef.UnitId }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        ///     Get all alarm text refs
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>The alarm text response</returns>
        public AlarmTextResponse GetAllAlarmTextRefs(DefaultRequest request)
        {
            var response = new AlarmTextResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Fields are copied by name, one by one. A field added to the entity reaches
                // clients only if it is also added here.
                response.AlarmTextRefs = this._rcard5000.GetAlarmTexts(this._rcardSystemDao.RaSystemConnection).Select(alarmText => new DataTransferObjects.AlarmTextTransferObject { ActionMessage = alarmText.ActionMessage, Name = alarmText.Name, ActionTextType = alarmText.ActionTextType, FkConnection = alarmText.FkConnection, FkSource = alarmText.FkSource, FkUnit = alarmText.FkUnit, FkZone = alarmText.FkZone, PkAlarmActionTextRef = alarmText.PkAlarmActionTextRef, UnitIONumber = alarmText.UnitIONumber, SourceTableNumber = alarmText.SourceTableNumber, Type = alarmText.Type }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        ///     Get all iserver alarm refs
        /// </summary>
        /// <param name="refsRequest">The request</param>
        /// <returns>The iserver alarm refs response</returns>
        public IAlarmRefsResponse GetAllIAlarmRefs(DefaultRequest refsRequest)
        {
            var response = new IAlarmRefsResponse(refsRequest.RequestId);

            if (!ValidateRequest(refsRequest, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // ToArray inside the try forces enumeration and mapping there, so mapping errors
                // become failure responses.
                response.IAlarmRefs = this._rcard5000.GetIAlarmRefs(this._rcardSystemDao.RaSystemConnection).Select(alarmRefs => new DataTransferObjects.IAlarmRefsTransferObject { AlarmAddress = alarmRefs.AlarmAddress, FkInOutType = alarmRefs.FkInOutType, FkUnit = alarmRefs.FkUnit, FkZone = alarmRefs.FkZone, Options = alarmRefs.Options, PkNumber = alarmRefs.PkNumber, Type = alarmRefs.Type, UnitIONumber = alarmRefs.UnitIONumber }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        ///     Get all iserver alarm types
        /// </summary>
        /// <param name="refsRequest">The request</param>
        /// <returns>The ialarm types response</returns>
        public IAlarmTypesResponse GetAllIAlarmTypes(DefaultRequest refsRequest)
        {
            var response = new IAlarmTypesResponse(refsRequest.RequestId);

            if (!ValidateRequest(refsRequest, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // WavData is copied as it stands, so each alarm type's sound data goes out in the
                // response.
                response.IAlarmTypes = this._rcard5000.GetIAlarmTypes(this._rcardSystemDao.RaSystemConnection).Select(alarmType => new DataTransferObjects.IAlarmTypesTransferObject { FkConnection = alarmType.FkConnection, Number = alarmType.Number, RaSystem = alarmType.RaSystem, Type = alarmType.Type, AlarmGroupName = alarmType.AlarmGroupName, AlarmPriority = alarmType.AlarmPriority, Name = alarmType.Name, WavData = alarmType.WavData }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        ///     Get all iserver alarm input types
        /// </summary>
        /// <param name="refsRequest">The request</param>
        /// <returns>The alarm input types response</returns>
        public IAlarmInputTypesResponse GetAllIAlarmInputTypes(DefaultRequest refsRequest)
        {
            var response = new IAlarmInputTypesResponse(refsRequest.RequestId);

            if (!ValidateRequest(refsRequest, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Both the ON and OFF alarm types of each input type are copied through to the
                // transfer object.
                response.IAlarmInputTypes = this._rcard5000.GetIAlarmInputTypes(this._rcardSystemDao.RaSystemConnection).Select(inputType => new DataTransferObjects.IAlarmInputTypesTransferObject { FkConnection = inputType.FkConnection, FkResistorLevel = inputType.FkResistorLevel, IAlarmTypeON = inputType.IAlarmTypeON, IAlarmTypeOFF = inputType.IAlarmTypeOFF, Name = inputType.Name, Number = inputType.Number, Options = inputType.Options, RaSystem = inputType.RaSystem, Type = inputType.Type }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        ///     Get all zones
        /// </summary>
        /// <param name="refsRequest">The request</param>
        /// <returns>The zone response</returns>
        public ZoneResponse GetZones(DefaultRequest refsRequest)
        {
            var response = new ZoneResponse(refsRequest.RequestId);

            if (!ValidateRequest(refsRequest, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Each zone becomes a transfer object with Name, Name2, Number and Owner.
                response.Zones = this._rcard5000.GetZones(this._rcardSystemDao.RaSystemConnection).Select(zone => new DataTransferObjects.ZoneTransferObject { Name = zone.Name, Name2 = zone.Name2, Number = zone.Number, Owner = zone.Owner }).ToArray();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Force service to refresh all states
        /// </summary>
        /// <param name="req">The request</param>
        /// <returns>A default response</returns>
        public DefaultResponse ForceRefreshAllStates(DefaultRequest req)
        {
            var response = new DefaultResponse(req.RequestId);

            if (!ValidateRequest(req, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Success means only that no exception was thrown. The response carries no data.
                this._rcard5000.ForceRefreshAllStates(this._rcardSystemDao.RaSystemConnection);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }
        #endregion

        #region DomainInterface

        /// <summary>
        /// Request domains by type
        /// </summary>
        /// <param name="request">the dto</param>
        /// <returns>Domain dto</returns>
        public DomainResponse GetDomains(DomainRequest request)
        {
            var response = new DomainResponse(request.RequestId);

            try
            {
                // Check so that the request is valid, all meens it will check everything
                if (!ValidateRequest(request, response, ValidateProperties.All)) return response;

                // An unknown RequestType throws ArgumentOutOfRangeException, which the catch below
                // turns into a failure response.
                switch (request.RequestType)
                {
                    case (DomainRequestType.All):
                        // All fills the Domains collection. Single fills the separate Domain
                        // property, so a client must read the property that matches its request
                        // type.
                        response.Domains = ServiceDtoMapper.ToDataTransferObjects(this._domainDao.GetDomains(this._rcardSystemDao.RaSystemConnection));
                        break;
                    case (DomainRequestType.Single):
                        // QueryId is the domain id. The result goes to the mapper without a null
                        // check, unlike the single central unit connection case below.
                        response.Domain = ServiceDtoMapper.ToDataTransferObject(this._domainDao.GetDomainById(this._rcardSystemDao.RaSystemConnection, request.QueryId));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }


                return response;
            }
            catch (Exception ex)
            {
                return CreateFailureResponse(response, ex);
            }
        }

        #endregion


        #region CentralUnitConnectionInterface

        /// <summary>
        /// Request central unit connections
        /// </summary>
        /// <param name="request">the request container</param>
        /// <returns>response container</returns>
        public CentralUnitConnectionResponse GetCentralUnitConnections(CentralUnitConnectionRequest request)
        {
            var response = new CentralUnitConnectionResponse(request.RequestId);

            try
            {
                // Check so that the request is valid, all meens it will check everything
                if (!ValidateRequest(request, response, ValidateProperties.All)) return response;

                switch (request.RequestType)
                {
                    case (CentralUnitConnectionRequestType.Domain):
                        // For Domain, QueryId is the domain id. For Single, it is the connection's
                        // own id.
                        var centralUnitConnections = this._centralUnitConnectionDao.ReadCentralUnitConnections(this._rcardSystemDao.RaSystemConnection, request.QueryId);
                        // Domain and All both fill CentralUnitConnections. Single fills
                        // CentralUnitConnection instead.
                        response.CentralUnitConnections = ServiceDtoMapper.ToDataTransferObjects(centralUnitConnections);
                        break;
                    case (CentralUnitConnectionRequestType.All):
                        var allCentralUnitConnections = this._centralUnitConnectionDao.ReadAllCentralUnitConnetions(this._rcardSystemDao.RaSystemConnection);
                        response.CentralUnitConnections = ServiceDtoMapper.ToDataTransferObjects(allCentralUnitConnections);
                        break;
                    case (CentralUnitConnectionRequestType.Single):
                        var centralUnitConnection = this._centralUnitConnectionDao.ReadCentralUnitConnection(this._rcardSystemDao.RaSystemConnection, request.QueryId);
                        // A missing connection is logged at debug level with the queried id and
                        // returned as a failure with a localized not-found text, rather than as an
                        // empty success.
                        if (centralUnitConnection == null)
                        {
                            _log.Debug("Ingen anknytning med id '" + request.QueryId.ToString() + "' hittades");
                            return
                                CreateFailureResponse(response,
                                    this._languageService.GetText(ErrorMessages.CentarlUnitConnectionNotFound));
                        }
                        response.CentralUnitConnection = ServiceDtoMapper.ToDataTransferObject(centralUnitConnection);
                        break;
                    default:
                        // An unknown request type throws, and the catch below turns that into a
                        // failure response.
                        throw new ArgumentOutOfRangeException();
                }

                return response;
            }
            catch (Exception ex)
            {
                return CreateFailureResponse(response, ex);
            }
        }


        #endregion

        #region IRaSystemService Members

        /// <summary>
        /// Get system time
        /// </summary>
        /// <param name="request">the request</param>
        /// <returns>query containing system time</returns>
        public SystemTimeResponse GetSystemTime(DefaultRequest request)
        {
            var response = new SystemTimeResponse(request.RequestId);

            try
            {
                // Check so that the request is valid, all meens it will check everything
                if (!ValidateRequest(request, response, ValidateProperties.All)) return response;

                // The time comes directly from the system DAO, which is asked without passing
                // RaSystemConnection.
                response.SystemTime = this._rcardSystemDao.GetSystemTime();

                return response;
            }
            catch (Exception ex)
            {
                return CreateFailureResponse(response, ex);
            }
        }
        
        #endregion
    }
}
