/*
 * Implements the client's side of the service over an IProxy. Each call stamps its request with
 * PrepareRequest, sends it through Proxy.Instance, checks it with VerifyResponse and maps the
 * returned transfer objects to client models with ProxyDtoMapper; many calls turn a null list into
 * an empty one. Connect must come first, because it records the address that LoggedOn later parses
 * for ConnectionDetails. A logon then sets IsLoggedOn and subscribes to the service's events. As
 * the channel's callback object, Provider receives the service's pushes and raises them as .NET
 * events, while calls aimed at another service open and close a separate Proxy of their own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using DaldaLia.M5.RcardService.Messages.Unit;
using M5ServerTypes;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// The client's access to the service through the proxy: each call prepares its request, verifies the response
    /// and maps the transfer objects to client models. As the proxy's callback it turns the service's pushes into
    /// events.
    /// </summary>
    public class Provider : IProvider, IRcardServiceCallback
    {
        /// <summary>
        /// Logs discovery failures and is handed to each temporary Proxy that OnService builds.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Passed on only to the temporary proxies that OnService builds; the injected Proxy is
        /// used as given.
        /// </summary>
        private readonly ProxyFactory _proxyFactory;
        /// <summary>
        /// Set by Connect and read by LoggedOn for the host name. A logon without an earlier
        /// Connect would hand null to new Uri, which throws.
        /// </summary>
        private string _address;

        /// <summary>
        /// The proxy is not connected here; Connect does that and registers this object as the
        /// callback.
        /// </summary>
        public Provider(IProxy proxy, ILogger logger, ProxyFactory proxyFactory, ProxyDtoMapper proxyDtoMapper)
        {
            Proxy = proxy;
            _logger = logger;
            _proxyFactory = proxyFactory;
        }

        public IProxy Proxy { get; }
        /// <summary>
        /// True only between a successful LoggedOn and the next Connect or confirmed Logoff.
        /// </summary>
        public bool IsLoggedOn { get; private set; }
        public bool IsAutoLoggedOut { get; private set; }
        /// <summary>
        /// Starts as an empty object rather than null, so InitServerInfo can read ServerName before
        /// any logon; each successful logon replaces it.
        /// </summary>
        public ConnectionDetails ConnectionDetails { get; private set; } = new ConnectionDetails();
        public string ThemeName { get; set; }

        public event EventHandler<RaAlarm> AlarmAdded;
        public event EventHandler<RaEvent> EventAdded;
        public event EventHandler<RaAttendanceEvent> AttendanceEventAdded;
        public event EventHandler<RaAlarmAreaEvent> ZoneEventAdded;
        public event EventHandler<ExtraEvent> ExtraEventAdded;
        public event EventHandler<WorkInfoEventArgs> ServerWorkInfoEvents;
        public event EventHandler<AsyncServerEventArgs> ServerAscWorkResultEvents;

        #region connection and logon

        /// <summary>
        /// Passing this as the callback routes the service's pushes to the IRcardServiceCallback
        /// methods below. The address and logon state change only after Proxy.Connect returns, so a
        /// failed connect leaves both as they were.
        /// </summary>
        public void Connect(string address, string identity)
        {
            Proxy.Connect(address, this, identity);
            _address = address;
            IsLoggedOn = false;
        }

        /// <summary>
        /// Logs on to the system and subscribes to its events. A service of another version is refused with an
        /// ApplicationException that carries clientIsNewer, clientVersion and serviceVersion in its Data.
        /// </summary>
        public void Logon(RcardSystemModel system, int language, string user, string password)
        {
            // The system model is mapped to its transfer object so the request names the system to
            // log on to. The private Logon overload then checks the version before LoggedOn
            // verifies the response.
            Logon(new LogonRequest
            {
                UserName = user,
                Password = password,
                Language = language,
                RcardSystem = ProxyDtoMapper.ToDataTransferObject<RcardSystemTransferObject>(system)
            });
        }

        /// <summary>
        /// Takes over the session of another client by its guid.
        /// </summary>
        public void LogonSilently(string guid, int language)
        {
            // No user name or password is sent; instead the service is asked to reuse the session
            // named by guid. The same version check and event subscription follow as for Logon.
            Logon(new LogonRequest { IsReusingExistingLogon = true, GuidOfExistingSession = guid, Language = language });
        }

        public void DoubleLogon(string user, string password)
        {
            // Unlike Logon, this path skips CheckServiceVersion and sends no language or system.
            // It goes straight to LoggedOn, which verifies the response, sets the logon state and
            // subscribes to events.
            var request = Proxy.PrepareRequest(new LogonRequest { UserName = user, Password = password });
            LoggedOn(Proxy.Instance.DoubleLogon(request), request);
        }

        public void InitServerInfo(string user, string passwordOrGuid)
        {
            // Stores what the service reports about itself through ServerInfo.Set, together with
            // the server name from ConnectionDetails. Before a logon, that name comes from the
            // initial empty ConnectionDetails.
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetServerInfo(request);
            Proxy.VerifyResponse(response, request);
            // The ?. passes null to ServerInfo.Set when the response carries no ServerInfo object,
            // instead of throwing here.
            ServerInfo.Set(response.ServerInfo?.ServerInfo, ConnectionDetails.ServerName, response.SystemName, response.UserName);
        }

        public void Logoff()
        {
            // IsLoggedOn is cleared only after the service confirms; if VerifyResponse throws, the
            // provider still counts itself as logged on.
            var request = Proxy.PrepareRequest(new LogoffRequest());
            var response = Proxy.Instance.Logoff(request);
            Proxy.VerifyResponse(response, request);
            IsLoggedOn = false;
        }

        public Version GetServiceVersion()
        {
            // Uses the main connection, so it reports the version of the service that Connect was
            // last called with.
            return GetServiceVersion(Proxy);
        }

        public Version GetServiceVersion(RcardServiceModel service)
        {
            // Runs the same request as the static helper on a short-lived connection to the given
            // service, so it needs neither Connect nor a logon on the main proxy.
            return OnService(service, GetServiceVersion);
        }

        public IEnumerable<RcardSystemModel> GetRcardSystems(RcardServiceModel service)
        {
            // Lists the systems of a service the client has not connected to. OnService closes the
            // temporary proxy again, even when this call throws.
            return OnService(service, proxy =>
            {
                var request = proxy.PrepareRequest(new DefaultRequest());
                var response = proxy.Instance.GetRcardSystems(request);
                proxy.VerifyResponse(response, request);
                return Map<RcardSystemModel>(response.RCardSystems);
            });
        }

        /// <summary>
        /// The services that answer a WS-Discovery probe; none where discovery is not available (Mono).
        /// </summary>
        public IEnumerable<RcardServiceModel> FindRcardServicesOnNetwork()
        {
            // Any failure, from creating the discovery client to reading the endpoints, is logged
            // and yields an empty list, so callers only have to handle an empty result.
            try
            {
                var discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());
                var response = discoveryClient.Find(new FindCriteria(typeof(IRcardService)));
                // Each answering endpoint becomes a model that holds only its address URI as a
                // string. ToList forces the enumeration inside the try, so errors while mapping
                // are caught as well.
                return response.Endpoints.Select(endpoint => new RcardServiceModel(endpoint.Address.Uri.ToString())).ToList();
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return new List<RcardServiceModel>();
            }
        }

        /// <summary>
        /// This subscription is separate from the SubscribeToEvents call that LoggedOn makes. A
        /// refusal surfaces only as the exception from VerifyResponse.
        /// </summary>
        public void SubscribeToAsynWorkEvents()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            Proxy.VerifyResponse(Proxy.Instance.SubscribeToAsynWorkEvents(request), request);
        }

        /// <summary>
        /// Mirrors SubscribeToAsynWorkEvents with the same payload-free request; a refusal also
        /// throws through VerifyResponse.
        /// </summary>
        public void UnsubscribeToAsynWorkEvents()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            Proxy.VerifyResponse(Proxy.Instance.UnsubscribeToAsynWorkEvents(request), request);
        }

        #endregion

        #region system look-ups

        /// <summary>
        /// A null Domains list gives an empty collection, because Map substitutes an empty sequence
        /// before mapping.
        /// </summary>
        public ObservableCollection<DomainModel> GetAllDomains()
        {
            var request = Proxy.PrepareRequest(new DomainRequest { RequestType = DomainRequestType.All });
            var response = Proxy.Instance.GetDomains(request);
            Proxy.VerifyResponse(response, request);
            return new ObservableCollection<DomainModel>(Map<DomainModel>(response.Domains));
        }

        public IEnumerable<UnitTransferObject> GetAllUnits()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetAllUnits(request);
            Proxy.VerifyResponse(response, request);
            // Returns the transfer objects unmapped. A null array becomes an empty array, so
            // callers can enumerate without a null check.
            return response.CompleteUnits ?? new UnitTransferObject[0];
        }

        public IEnumerable<CentralUnitConnectionModel> GetCentralUnitConnections(DomainModel domain)
        {
            // domain must not be null, since its Id is read to build the request.
            var request = Proxy.PrepareRequest(new CentralUnitConnectionRequest { RequestType = CentralUnitConnectionRequestType.Domain, QueryId = domain.Id });
            var response = Proxy.Instance.GetCentralUnitConnections(request);
            Proxy.VerifyResponse(response, request);
            return Map<CentralUnitConnectionModel>(response.CentralUnitConnections);
        }

        public IEnumerable<CentralUnitModel> GetCentralUnits(int centralUnitConnectionId)
        {
            // Both overloads share the private GetCentralUnits and differ only in the request
            // type: a connection id here, and the parent unit's Id in the other.
            return GetCentralUnits(CentralUnitRequest.CentralUnitRequestTypes.Connection, centralUnitConnectionId);
        }

        public IEnumerable<CentralUnitModel> GetCentralUnits(CentralUnitModel parent)
        {
            return GetCentralUnits(CentralUnitRequest.CentralUnitRequestTypes.Parent, parent.Id);
        }

        public IEnumerable<UnitLiteModel> GetUnits(int centralUnitId)
        {
            // GetUnit and GetUnitsThatSupportDrawings send the same UnitRequest with other request
            // types. GetUnit reads the single Unit field, while this call and
            // GetUnitsThatSupportDrawings map the Units list.
            var request = Proxy.PrepareRequest(new UnitRequest { RequestType = UnitRequestType.Child, QueryId = centralUnitId });
            var response = Proxy.Instance.GetUnits(request);
            Proxy.VerifyResponse(response, request);
            return Map<UnitLiteModel>(response.Units);
        }

        public IEnumerable<TerminalBusUnitModel> GetTerminalBusUnits(int unitId)
        {
            var request = Proxy.PrepareRequest(new TerminalBusUnitRequest { RequestType = TerminalBusUnitRequest.TerminalBusUnitRequestTypes.All, QueryId = unitId });
            var response = Proxy.Instance.GetTerminalBusUnits(request);
            Proxy.VerifyResponse(response, request);
            return Map<TerminalBusUnitModel>(response.TerminalBusUnits);
        }

        public IEnumerable<AlarmSectionModel> GetUnitsInputsByAlarmArea(int centralUnitId, int alarmAreaId)
        {
            var request = Proxy.PrepareRequest(new UnitInputRequest { QueryId = centralUnitId, QueryIdTwo = alarmAreaId });
            var response = Proxy.Instance.GetUnitsInputsByAlarmArea(request);
            Proxy.VerifyResponse(response, request);
            return Map<AlarmSectionModel>(response.AlarmSections);
        }

        public ChildRelationModel GetChildRelation(BaseModel model, ChildRelationObjectTypes types)
        {
            // The model goes out as a base TransferObject. The reply's ChildRelation is handed to
            // the mapper as it is, without Map's null substitution.
            var request = Proxy.PrepareRequest(new ChildRelationRequest { TransferObject = ProxyDtoMapper.ToDataTransferObject<TransferObject>(model), QueryTypes = types });
            var response = Proxy.Instance.GetChildRelation(request);
            Proxy.VerifyResponse(response, request);
            return ProxyDtoMapper.FromDataTransferObject<ChildRelationModel>(response.ChildRelation);
        }

        public IEnumerable<BaseModel> GetChildren(BaseModel parent, ChildRelationObjectTypes types)
        {
            // The mapped items are typed only as BaseModel, and a null Children array gives an
            // empty list.
            var request = Proxy.PrepareRequest(new ChildrenRequest { ParentObject = ProxyDtoMapper.ToDataTransferObject<TransferObject>(parent), QueryTypes = types });
            var response = Proxy.Instance.GetChildren(request);
            Proxy.VerifyResponse(response, request);
            return Map<BaseModel>(response.Children);
        }

        public IEnumerable<BaseModel> GetReferencingObjects(DrawingModel target, ReferencingObjectTypes types)
        {
            var request = Proxy.PrepareRequest(new ReferencingObjectsRequest { TargetObject = ProxyDtoMapper.ToDataTransferObject<TransferObject>(target), QueryTypes = types });
            var response = Proxy.Instance.GetReferencingObjects(request);
            Proxy.VerifyResponse(response, request);
            return Map<BaseModel>(response.ReferencingObjects);
        }

        /// <summary>
        /// The unit, or null when the system has no unit of that id.
        /// </summary>
        public UnitTransferObject GetUnit(int unitId)
        {
            var request = Proxy.PrepareRequest(new UnitRequest { RequestType = UnitRequestType.Single, QueryId = unitId });
            var response = Proxy.Instance.GetUnits(request);
            Proxy.VerifyResponse(response, request);
            // Reads the single Unit field, not the Units list, because the request type is Single.
            return response.Unit;
        }

        public ObservableCollection<UnitLiteModel> GetUnitsThatSupportDrawings()
        {
            var request = Proxy.PrepareRequest(new UnitRequest { RequestType = UnitRequestType.SupportsDrawing });
            var response = Proxy.Instance.GetUnits(request);
            Proxy.VerifyResponse(response, request);
            return new ObservableCollection<UnitLiteModel>(Map<UnitLiteModel>(response.Units));
        }

        /// <summary>
        /// The attendance areas of the system logged on to (the service reads them through its own connection).
        /// </summary>
        public IEnumerable<AttendanceAreaModel> GetAttendanceAreas()
        {
            var request = Proxy.PrepareRequest(new AttendanceAreaRequest());
            var response = Proxy.Instance.GetAttendanceAreas(request);
            Proxy.VerifyResponse(response, request);
            return Map<AttendanceAreaModel>(response.AttendanceAreas);
        }

        public SecurityPermission GetSecurityPermission(ApplicationFeature feature)
        {
            var request = Proxy.PrepareRequest(new SecurityPermissionRequest { Feature = feature });
            var response = Proxy.Instance.GetSecurityPermission(request);
            Proxy.VerifyResponse(response, request);
            // Copies the fields into a new SecurityPermission. A response without a Permission
            // throws a NullReferenceException here, after VerifyResponse has already passed.
            var permission = response.Permission;
            return new SecurityPermission(permission.Feature, permission.Table, permission.CanCreate, permission.CanRead, permission.CanUpdate, permission.CanDelete);
        }

        public void ControlUnit(AbstractRaCliCommand command)
        {
            // The command travels inside an RcontrolTransferObject. Nothing is returned, so the
            // only feedback is the exception VerifyResponse throws on failure.
            var request = Proxy.PrepareRequest(new ControlUnitRequest { RcontrolObject = new RcontrolTransferObject { RaCliCommand = command } });
            Proxy.VerifyResponse(Proxy.Instance.ControlUnit(request), request);
        }

        #endregion

        #region video systems

        public IEnumerable<VideoSystemModel> GetAllVideoSystems()
        {
            var request = Proxy.PrepareRequest(new VideoSystemRequest());
            var response = Proxy.Instance.GetVideoSystems(request);
            Proxy.VerifyResponse(response, request);
            return Map<VideoSystemModel>(response.Items);
        }

        public VideoSystemModel GetVideoSystem(int id)
        {
            // This is the same request type as GetAllVideoSystems, narrowed to one system by
            // IsSingleVideoSystemRequest. The answer is read from Item instead of Items.
            var request = Proxy.PrepareRequest(new VideoSystemRequest { VideoSystemId = id, IsSingleVideoSystemRequest = true });
            var response = Proxy.Instance.GetVideoSystems(request);
            Proxy.VerifyResponse(response, request);
            return ProxyDtoMapper.FromDataTransferObject<VideoSystemModel>(response.Item);
        }

        public IEnumerable<CameraModel> GetCameras(VideoSystemModel videoSystem)
        {
            // The whole video system model is mapped and sent, not only its id.
            var request = Proxy.PrepareRequest(new CameraRequest { VideoSystem = ProxyDtoMapper.ToDataTransferObject<VideoSystemTransferObject>(videoSystem) });
            var response = Proxy.Instance.GetCameras(request);
            Proxy.VerifyResponse(response, request);
            return Map<CameraModel>(response.Items);
        }

        #endregion

        #region R-Control reference data

        /// <summary>
        /// These reference-data calls hand back transfer objects unmapped. Each turns a null array
        /// into an empty List, which is a new copy the caller may change.
        /// </summary>
        public List<AlarmTextTransferObject> GetAlarmTextRefs()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetAllAlarmTextRefs(request);
            Proxy.VerifyResponse(response, request);
            return (response.AlarmTextRefs ?? new AlarmTextTransferObject[0]).ToList();
        }

        public List<IAlarmRefsTransferObject> GetIAlarmRefs()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetAllIAlarmRefs(request);
            Proxy.VerifyResponse(response, request);
            return (response.IAlarmRefs ?? new IAlarmRefsTransferObject[0]).ToList();
        }

        public List<IAlarmTypesTransferObject> GetIAlarmTypes()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetAllIAlarmTypes(request);
            Proxy.VerifyResponse(response, request);
            return (response.IAlarmTypes ?? new IAlarmTypesTransferObject[0]).ToList();
        }

        public List<ZoneTransferObject> GetZones()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetZones(request);
            Proxy.VerifyResponse(response, request);
            return (response.Zones ?? new ZoneTransferObject[0]).ToList();
        }

        public IEnumerable<EventWindowTransferObject> GetEventWindows()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetEventWindows(request);
            Proxy.VerifyResponse(response, request);
            // Unlike the neighbouring calls, this returns the array itself or an empty array, not
            // a List copy.
            return response.EventWindows ?? new EventWindowTransferObject[0];
        }

        #endregion

        #region offline units

        public ObservableCollection<OfflineUnitModel> GetOfflineUnits(int domainId)
        {
            var request = Proxy.PrepareRequest(new OfflineUnitRequest { RequestType = OfflineUnitRequestType.Domain, QueryId = domainId });
            var response = Proxy.Instance.GetOfflineUnits(request);
            Proxy.VerifyResponse(response, request);
            return new ObservableCollection<OfflineUnitModel>(Map<OfflineUnitModel>(response.OfflineUnits));
        }

        public OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(int domainId, int unitId, bool includeDeployment)
        {
            var request = Proxy.PrepareRequest(new OfflineUnitBinaryDataRequest { DomainId = domainId, OfflineUnitId = unitId, IncludeDeploymentData = includeDeployment });
            var response = Proxy.Instance.GetOfflineUnitBinaryData(request);
            Proxy.VerifyResponse(response, request);
            // Returns the whole response rather than only its data, so callers can read every
            // field the service filled in.
            return response;
        }

        public void SetOfflineUnitData(int id, int address, byte[] logData, int logDataLength, string syncStamp, string readerOptions, int bootloaderVersion, int firmwareVersion, int hardwareRevision)
        {
            // All arguments go into one log-data request. Apart from the success check in
            // VerifyResponse, nothing is read from the reply.
            var request = Proxy.PrepareRequest(new OfflineUnitBinaryLogDataRequest
            {
                OfflineUnitId = id,
                OfflineUnitAddress = address,
                LogData = logData,
                LogDataLength = logDataLength,
                SyncStamp = syncStamp,
                ReaderOptions = readerOptions,
                BootloaderVersion = bootloaderVersion,
                FirmwareVersion = firmwareVersion,
                HardwareRevision = hardwareRevision
            });
            Proxy.VerifyResponse(Proxy.Instance.SetOfflineUnitBinaryLogData(request), request);
        }

        public DateTime GetSystemTime()
        {
            var request = Proxy.PrepareRequest(new DefaultRequest());
            var response = Proxy.Instance.GetSystemTime(request);
            Proxy.VerifyResponse(response, request);
            // Returns the service's time as sent; no conversion to local time happens here.
            return response.SystemTime;
        }

        #endregion

        #region IRcardServiceCallback

        public void AlarmRaised(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx, string textParam)
        {
            // The ?. makes a push with no subscribers a no-op. Handlers receive this provider as
            // the sender.
            AlarmAdded?.Invoke(this, new RaAlarm(domainId, unitId, timestamp, alarmText, alarmOptions, alarmState, alarmType, id, param1, paramEx, textParam));
        }

        public void NewEvent(int domainId, int unitId, DateTime timestamp, string message, int id, int evOptions, int eventType, int lPkCameraRelation, int param1, int param2, int param3, string paramEx, string textParam)
        {
            // Builds an RaEvent from the pushed fields in the order its constructor takes them. As
            // with AlarmAdded, nothing happens when no one subscribes.
            EventAdded?.Invoke(this, new RaEvent(domainId, unitId, timestamp, message, evOptions, eventType, param1, paramEx));
        }

        public void AlarmAreaRaised(int zoneNumber, int alarmState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions)
        {
            // The pushed alarmState becomes AlarmAreaState and bAlarmOnOptions becomes
            // AlarmOnOptions; the other fields keep their names.
            ZoneEventAdded?.Invoke(this, new RaAlarmAreaEvent
            {
                ZoneNumber = zoneNumber,
                AlarmAreaState = alarmState,
                AlarmStateParams = alarmStateParams,
                ArmingError = armingError,
                DepZoneNr = depZoneNr,
                AlarmOnOptions = bAlarmOnOptions
            });
        }

        public void AttendanceEventRaised(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime)
        {
            // Each pushed counter and flag is copied one to one into RaAttendanceEvent, with the
            // zero time kept as the string the service sent.
            AttendanceEventAdded?.Invoke(this, new RaAttendanceEvent
            {
                MoveZoneNumber = movezonenumber,
                BtLevelNotZero = btlevelnotzero,
                BtLevelHigh = btlevelhigh,
                BtMaxStayTimeAlarm = btmaxstaytimealarm,
                BtStoppedCount = btstoppedcount,
                BtStoppedAntiPassback = btstoppedantipassback,
                DwCount = dwcount,
                DwTotalInCount = dwtotalincount,
                BstrZeroTime = bstrzerotime
            });
        }

        public void ExtraEventRaised(int eventExType, string bstrParam)
        {
            // The server logs an idle session out and tells it with this extra event; R-Control then asks for the
            // password again (InAppLoginView), and a new logon clears the flag.
            if (eventExType == (int)Types.EventType.EVENTEX_TYPE_MAX_IDLE_TIMEOUT)
                IsAutoLoggedOut = true;
            // The flag is set before the event is raised, so a handler that reads IsAutoLoggedOut
            // already sees true.
            ExtraEventAdded?.Invoke(this, new ExtraEvent(eventExType, bstrParam));
        }

        /// <summary>
        /// The pushed time is not forwarded to any event; callers that need the service's time call
        /// GetSystemTime.
        /// </summary>
        public void SystemTimeTick(DateTime systemTime)
        {
        }

        public void ServerWorkInfoEventRaised(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo)
        {
            // Each pushed field is copied one to one into WorkInfoEventArgs.
            ServerWorkInfoEvents?.Invoke(this, new WorkInfoEventArgs
            {
                Id = id, WorkType = workType, Error = error, Param1 = param1, Param2 = param2, Param3 = param3, Param4 = param4, TextInfo = textInfo
            });
        }

        public void ServerAscWorkResultEventRaised(int id, int param1, int error, string textInfo)
        {
            // The pushed param1 is exposed as Param on the event args.
            ServerAscWorkResultEvents?.Invoke(this, new AsyncServerEventArgs { Id = id, Param = param1, Error = error, TextInfo = textInfo });
        }

        #endregion

        #region private helpers

        /// <summary>
        /// Shared by Logon and LogonSilently. The version check runs before VerifyResponse, so a
        /// service of another version is refused with the version exception even when the response
        /// also reports a failure, and no logon state is set.
        /// </summary>
        private void Logon(LogonRequest logonRequest)
        {
            var request = Proxy.PrepareRequest(logonRequest);
            var response = Proxy.Instance.Logon(request);
            CheckServiceVersion(response);
            LoggedOn(response, request);
        }

        /// <summary>
        /// Order matters. The response is verified first, so a failed logon changes no state. The
        /// state and ConnectionDetails are set next. The event subscription comes last, so if it
        /// fails, IsLoggedOn is already true.
        /// </summary>
        private void LoggedOn(LogonResponse response, LogonRequest request)
        {
            Proxy.VerifyResponse(response, request);
            IsLoggedOn = true;
            IsAutoLoggedOut = false;
            // ServerName is the host part of the address given to Connect, without scheme, port or
            // path.
            ConnectionDetails = new ConnectionDetails { ServerName = new Uri(_address).Host, RcardSystemName = response.SystemName, UserName = response.UserName };
            var subscribeRequest = Proxy.PrepareRequest(new DefaultRequest());
            Proxy.VerifyResponse(Proxy.Instance.SubscribeToEvents(subscribeRequest), subscribeRequest);
        }

        private static void CheckServiceVersion(ResponseBase response)
        {
            // The client version is the assembly version of the message base contracts, read from
            // ResponseBase's assembly.
            var clientVersion = typeof(ResponseBase).Assembly.GetName().Version;
            Version serviceVersion;
            if (!Version.TryParse(response.Version, out serviceVersion) || serviceVersion == clientVersion)
                return;
            // The Data entries let a caller tell which side is newer without parsing the message.
            var exception = new ApplicationException($"The service version {serviceVersion} does not match the client version {clientVersion}");
            exception.Data["clientIsNewer"] = clientVersion > serviceVersion;
            exception.Data["clientVersion"] = clientVersion;
            exception.Data["serviceVersion"] = serviceVersion;
            throw exception;
        }

        /// <summary>
        /// Backs both public GetCentralUnits overloads; the request type tells the service how to
        /// read queryId.
        /// </summary>
        private IEnumerable<CentralUnitModel> GetCentralUnits(CentralUnitRequest.CentralUnitRequestTypes requestType, int queryId)
        {
            var request = Proxy.PrepareRequest(new CentralUnitRequest { RequestType = requestType, QueryId = queryId });
            var response = Proxy.Instance.GetCentralUnits(request);
            Proxy.VerifyResponse(response, request);
            return Map<CentralUnitModel>(response.CentralUnits);
        }

        /// <summary>
        /// This helper is static and takes the proxy as a parameter, so the same code serves the
        /// main connection and the temporary ones from OnService.
        /// </summary>
        private static Version GetServiceVersion(IProxy proxy)
        {
            var request = proxy.PrepareRequest(new ServiceVersionRequest());
            var response = proxy.Instance.GetServiceVersion(request);
            proxy.VerifyResponse(response, request);
            return response.ServiceVersion;
        }

        /// <summary>
        /// Runs a call on its own connection to another service, before any logon.
        /// </summary>
        private T OnService<T>(RcardServiceModel service, Func<IProxy, T> call)
        {
            // The temporary proxy also gets this provider as its callback, so a push arriving on
            // it during the call would raise the same events.
            var proxy = new Proxy(_logger, _proxyFactory);
            try
            {
                proxy.Connect(service.EndPointAddress, this, service.Identity);
                return call(proxy);
            }
            finally
            {
                // Disconnect runs in finally, so the temporary connection is closed whether call
                // returns or throws, and also when Connect itself throws.
                proxy.Disconnect();
            }
        }

        private static List<T> Map<T>(IEnumerable<object> transferObjects)
        {
            // A null sequence maps to an empty list. The result is a List, so the mapping runs
            // once here rather than lazily each time a caller enumerates it.
            return (transferObjects ?? new object[0]).Select(ProxyDtoMapper.FromDataTransferObject<T>).ToList();
        }

        #endregion
    }
}
