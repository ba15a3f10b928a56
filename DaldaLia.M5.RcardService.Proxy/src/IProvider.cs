/*
 * Declares the client-side face of the service that Provider implements. Connect comes first, then
 * a logon: by user and password, by an existing session's guid, or a double logon. After that come
 * look-ups that return client models or raw transfer objects, unit control and offline-unit data.
 * The events carry what the service pushes back: alarms, events, attendance and zone changes,
 * extra events and server work results. IsLoggedOn, IsAutoLoggedOut and ConnectionDetails are
 * read-only to callers and change only through the logon and logoff calls and the pushed events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// The service as the client programs see it: connection and logon, look-ups as client models, unit control,
    /// and the service's pushed events.
    /// </summary>
    public interface IProvider
    {
        /// <summary>
        /// The main connection; the overloads that take an RcardServiceModel do not use it, because
        /// Provider opens a separate one for them.
        /// </summary>
        IProxy Proxy { get; }
        bool IsLoggedOn { get; }
        /// <summary>
        /// Provider sets this when the service pushes the idle-timeout extra event, and any later
        /// successful logon clears it.
        /// </summary>
        bool IsAutoLoggedOut { get; }
        ConnectionDetails ConnectionDetails { get; }
        string ThemeName { get; set; }

        event EventHandler<RaAlarm> AlarmAdded;
        event EventHandler<RaEvent> EventAdded;
        event EventHandler<RaAttendanceEvent> AttendanceEventAdded;
        event EventHandler<RaAlarmAreaEvent> ZoneEventAdded;
        event EventHandler<ExtraEvent> ExtraEventAdded;
        event EventHandler<WorkInfoEventArgs> ServerWorkInfoEvents;
        event EventHandler<AsyncServerEventArgs> ServerAscWorkResultEvents;

        /// <summary>
        /// In Provider this opens the channel and resets IsLoggedOn, which stays false until one of
        /// the logon calls succeeds.
        /// </summary>
        void Connect(string address, string identity);
        void Logon(RcardSystemModel system, int language, string user, string password);
        void LogonSilently(string guid, int language);
        void DoubleLogon(string user, string password);
        void InitServerInfo(string user, string passwordOrGuid);
        void Logoff();
        Version GetServiceVersion();
        /// <summary>
        /// Asks the given service over a connection of its own, so it works without Connect or a
        /// logon, as GetRcardSystems does.
        /// </summary>
        Version GetServiceVersion(RcardServiceModel service);
        IEnumerable<RcardSystemModel> GetRcardSystems(RcardServiceModel service);
        /// <summary>
        /// Returns an empty list rather than throwing when discovery fails, because Provider logs
        /// the error and swallows it.
        /// </summary>
        IEnumerable<RcardServiceModel> FindRcardServicesOnNetwork();
        void SubscribeToAsynWorkEvents();
        void UnsubscribeToAsynWorkEvents();

        ObservableCollection<DomainModel> GetAllDomains();
        IEnumerable<UnitTransferObject> GetAllUnits();
        IEnumerable<CentralUnitConnectionModel> GetCentralUnitConnections(DomainModel domain);
        IEnumerable<CentralUnitModel> GetCentralUnits(int centralUnitConnectionId);
        IEnumerable<CentralUnitModel> GetCentralUnits(CentralUnitModel parent);
        IEnumerable<UnitLiteModel> GetUnits(int centralUnitId);
        IEnumerable<TerminalBusUnitModel> GetTerminalBusUnits(int unitId);
        IEnumerable<AlarmSectionModel> GetUnitsInputsByAlarmArea(int centralUnitId, int alarmAreaId);
        ChildRelationModel GetChildRelation(BaseModel model, ChildRelationObjectTypes types);
        IEnumerable<BaseModel> GetChildren(BaseModel parent, ChildRelationObjectTypes types);
        IEnumerable<BaseModel> GetReferencingObjects(DrawingModel target, ReferencingObjectTypes types);
        UnitTransferObject GetUnit(int unitId);
        ObservableCollection<UnitLiteModel> GetUnitsThatSupportDrawings();
        IEnumerable<AttendanceAreaModel> GetAttendanceAreas();
        SecurityPermission GetSecurityPermission(ApplicationFeature feature);
        void ControlUnit(AbstractRaCliCommand command);

        IEnumerable<VideoSystemModel> GetAllVideoSystems();
        VideoSystemModel GetVideoSystem(int id);
        IEnumerable<CameraModel> GetCameras(VideoSystemModel videoSystem);

        List<AlarmTextTransferObject> GetAlarmTextRefs();
        List<IAlarmRefsTransferObject> GetIAlarmRefs();
        List<IAlarmTypesTransferObject> GetIAlarmTypes();
        List<ZoneTransferObject> GetZones();
        IEnumerable<EventWindowTransferObject> GetEventWindows();

        ObservableCollection<OfflineUnitModel> GetOfflineUnits(int domainId);
        OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(int domainId, int unitId, bool includeDeployment);
        void SetOfflineUnitData(int id, int address, byte[] logData, int logDataLength, string syncStamp, string readerOptions, int bootloaderVersion, int firmwareVersion, int hardwareRevision);
        DateTime GetSystemTime();
    }
}
