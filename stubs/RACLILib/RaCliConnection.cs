// Stands in for RaServer's COM client connection (RACLILib.RaCliConnection): logs on to a system of the stand-in's
// data file (RaServerData) as one of its users, and answers what the callers ask of the server. Commands for
// devices are recorded, not carried out.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;

namespace RACLILib
{
    public class RaCliConnection : IRaCliConnection
    {
        private RaSystemData _system;
        private RaUserData _user;
        private Timer _clock;

        public event _IRaCliConnectionEvents_AttendanceAreaStateEventHandler AttendanceAreaState;
        public event _IRaCliConnectionEvents_RaServerEventExEventHandler RaServerEventEx;
        public event _IRaCliConnectionEvents_ServerAscWorkResultEventHandler ServerAscWorkResult;
        public event _IRaCliConnectionEvents_ServerWorkInfoEventHandler ServerWorkInfo;
        public event _IRaCliConnectionEvents_ZoneStateEventHandler ZoneState;
        public event _IRaCliConnectionEvents_RaServerAlarmEventHandler RaServerAlarm;
        public event _IRaCliConnectionEvents_EventExEventHandler EventEx;
        public event _IRaCliConnectionEvents_ServerTimeEventHandler ServerTime;

        internal RaSystemData SystemData => _system ?? throw new COMException("The connection is not open", unchecked((int)0x800A0E78));

        private RaUserData User => SystemData == null ? null : _user;

        public void Open(RaEventType EventsWanted, string SystemName, string ServerLocation = "", string UserID = "", string Password = "", int Options = -1)
        {
            RaSystemData system = RaServerData.Current.FindSystem(s => string.Equals(s.Name, SystemName, StringComparison.OrdinalIgnoreCase), SystemName);
            _user = system.Logon(UserID, Password);
            _system = system;
            StartClock(EventsWanted);
        }

        /// <summary>
        /// Logs on to the system with that guid as its first user.
        /// </summary>
        public void OpenByGuid(RaEventType EventsWanted, string sourceClientGuid, string ServerLocation = "", int Options = -1)
        {
            RaSystemData system = RaServerData.Current.FindSystem(s => string.Equals(s.Guid, sourceClientGuid, StringComparison.OrdinalIgnoreCase), sourceClientGuid);
            _user = system.Users.FirstOrDefault() ?? throw new COMException("The system has no users");
            _system = system;
            StartClock(EventsWanted);
        }

        /// <summary>
        /// A connection that wants time events gets the server's time every second.
        /// </summary>
        private void StartClock(RaEventType eventsWanted)
        {
            if ((eventsWanted & RaEventType.raEvTime) != 0)
            {
                _clock = new Timer(_ => ServerTime?.Invoke(DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)), null, 0, 1000);
            }
        }

        public void OpenVerifyDualLogin(string UserID, string Password)
        {
            SystemData.Logon(UserID, Password);
        }

        public void Close()
        {
            _clock?.Dispose();
            _system = null;
            _user = null;
        }

        public string Version => RaServerData.Current.Version;

        public string UserName => User.Name;

        public string GetSystemTime()
        {
            return SystemData == null ? null : DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        public void SystemNames(ref object pArray, string ServerLocation)
        {
            pArray = RaServerData.Current.Systems.Select(s => (object)s.Name).ToArray();
        }

        public object GetRaAdministratorObject()
        {
            return new RaAdministrator(User);
        }

        public void GetMySecurityGroups(ref object GroupNames)
        {
            GroupNames = User.SecurityGroups.Cast<object>().ToArray();
        }

        public void GetPermissions(ref object varPermissions, out string Groups)
        {
            varPermissions = User.Permissions.Cast<object>().ToArray();
            Groups = string.Join(",", User.SecurityGroups);
        }

        /// <summary>
        /// With no name: every system setting as '¤'-separated Name=Value, SystemName first; with a name: its value.
        /// </summary>
        [IndexerName("SystemSettings")]
        public string this[string Name]
        {
            get
            {
                string all = "SystemName=" + SystemData.Name + (SystemData.Settings.Length > 0 ? "¤" + SystemData.Settings : "");
                return string.IsNullOrEmpty(Name)
                    ? all
                    : all.Split('¤').Select(s => s.Split(new[] { '=' }, 2)).Where(s => s[0] == Name).Select(s => s.Length > 1 ? s[1] : "").FirstOrDefault() ?? "";
            }
            set
            {
                SystemData.Settings = string.Join("¤", SystemData.Settings.Split(new[] { '¤' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(s => !s.StartsWith(Name + "=")).Concat(new[] { Name + "=" + value }));
            }
        }

        public string PersonalSettings
        {
            get => User.PersonalSettings;
            set => User.PersonalSettings = value;
        }

        public void GetConnectionString(out string connStr)
        {
            connStr = SystemData.ConnectionString;
        }

        public void SignalDbChanges(string SystemName, int OpId, int TableNr, int PostId, int EventType, string Changes)
        {
            Record($"SignalDbChanges {SystemName} {OpId} {TableNr} {PostId} {EventType} {Changes}");
        }

        /// <summary>
        /// The stand-in publishes at once and reports the work done (error 0) under its progress id.
        /// </summary>
        public void PublishDrawingsToSystem(int lProgressId = 0)
        {
            Record($"PublishDrawingsToSystem {lProgressId}");
            ServerAscWorkResult?.Invoke(lProgressId, 0, 0, "");
        }

        public void RefreshAllStates() => Record("RefreshAllStates");

        public void GetAllAlarms()
        {
            Record("GetAllAlarms");
            foreach (var alarm in SystemData.Alarms)
            {
                RaServerAlarm?.Invoke(int.Parse(alarm["Index"]), int.Parse(alarm["State"]), int.Parse(alarm["Unit"]), alarm["Time"],
                    int.Parse(alarm["Type"]), 0, 0, 0, "", alarm["Text"], 1, 0);
            }
        }

        public void DoorControl(int Unit, byte Type, int Time, string DisplayText) => Record($"DoorControl {Unit} {Type} {Time} {DisplayText}");

        public void DoorControlUser(int Unit, byte Type, int Time, int PkUser, string ClientInfo) => Record($"DoorControlUser {Unit} {Type} {Time} {PkUser} {ClientInfo}");

        public void AlarmZoneCommand(int PkZone, int AlarmCmd, int AlarmAuto) => Record($"AlarmZoneCommand {PkZone} {AlarmCmd} {AlarmAuto}");

        public void ResetAlarmEx(int ID, string Password, string SignText) => Record($"ResetAlarmEx {ID} {SignText}");

        public void InputControl(int Unit, int Input, int Manover, int ExtraParam, int Auto) => Record($"InputControl {Unit} {Input} {Manover} {ExtraParam} {Auto}");

        public void AttendanceAreaEvents(int PkAttendanceArea, bool btRemove) => Record($"AttendanceAreaEvents {PkAttendanceArea} {btRemove}");

        public void AttendanceAreaSetZero(int PkAttendanceArea) => Record($"AttendanceAreaSetZero {PkAttendanceArea}");

        public void AttendanceAreaSetUserZero(int PkAttendanceArea, int PkCard) => Record($"AttendanceAreaSetUserZero {PkAttendanceArea} {PkCard}");

        public void AttendanceAreaSetCounters(int PkAttendanceArea, int lCount) => Record($"AttendanceAreaSetCounters {PkAttendanceArea} {lCount}");

        public void AttendanceAreaStopCounters(int PkAttendanceArea, int dwTime) => Record($"AttendanceAreaStopCounters {PkAttendanceArea} {dwTime}");

        public void AttendanceAreaStopAntipassback(int PkAttendanceArea, int dwTime) => Record($"AttendanceAreaStopAntipassback {PkAttendanceArea} {dwTime}");

        /// <summary>
        /// The stand-in's blobs are the unit's number; the lock's settings format is the device's, not rebuilt.
        /// </summary>
        public int CreateOfflineUnitSettingBlob(int PkUnit, ref object pvBlobSettings, out string pLastEventTime, out string pUnitSyncTime)
        {
            pvBlobSettings = BitConverter.GetBytes(PkUnit);
            pLastEventTime = pUnitSyncTime = GetSystemTime();
            return 0;
        }

        public void CreateOfflineDeploymentBlob(int PkUnit, ref object pvBlob)
        {
            pvBlob = BitConverter.GetBytes(PkUnit);
        }

        public void SyncOfflineUnitEventsBlob(int PkUnit, object vBlobEvents, string UnitSyncTime, string readerConfiguration, int bootloaderVersion, int hardwareRevision, int firmwareVersion)
        {
            Record($"SyncOfflineUnitEventsBlob {PkUnit} {(vBlobEvents as byte[])?.Length ?? 0} {UnitSyncTime}");
        }

        /// <summary>
        /// Ten 16-byte keys per offline unit, made at random when first asked for and made anew by ChangeOfflineUnitKey.
        /// </summary>
        public int GetOfflineUnitKeys(int PkOfflineUnit, ref object pvData)
        {
            lock (SystemData.OfflineUnitKeys)
            {
                if (!SystemData.OfflineUnitKeys.ContainsKey(PkOfflineUnit))
                {
                    SystemData.OfflineUnitKeys[PkOfflineUnit] = RandomBytes(160);
                }
                pvData = SystemData.OfflineUnitKeys[PkOfflineUnit];
            }
            return 0;
        }

        public int ChangeOfflineUnitKey(int PkOfflineUnit, int State)
        {
            lock (SystemData.OfflineUnitKeys)
            {
                SystemData.OfflineUnitKeys[PkOfflineUnit] = RandomBytes(160);
            }
            return 0;
        }

        public void GenerateRandomToken(int length, out string outToken)
        {
            outToken = string.Concat(RandomBytes(length).Select(b => b.ToString("X2")));
        }

        private static byte[] RandomBytes(int length)
        {
            var bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }

        private void Record(string command)
        {
            RaServerData.Current.Record($"{SystemData.Name}: {command}");
        }
    }

    public delegate void _IRaCliConnectionEvents_RaServerAlarmEventHandler(int Index, int AlarmState, int Unit, string Tid, int AlarmType, int Param1, int Param2, int Param3, string ParamEx, string TextParam, int RaSystem, int AlarmOptions);

    public delegate void _IRaCliConnectionEvents_EventExEventHandler(int EventExType, string bstrParam);

    public delegate void _IRaCliConnectionEvents_ServerTimeEventHandler(string Time);

    /// <summary>
    /// The logged-on operator, as GetRaAdministratorObject gives it (callers reach it through dynamic).
    /// </summary>
    public class RaAdministrator
    {
        private readonly RaUserData _user;

        internal RaAdministrator(RaUserData user)
        {
            _user = user;
            RaSecurityGroups = new RaMenuAccess(user);
        }

        public int Number => _user.Number;

        public RaMenuAccess RaSecurityGroups { get; }

        /// <summary>
        /// The user's permission bits for the table (Permissions, position i = table i+1) hold the asked one.
        /// </summary>
        public bool CheckTablePermissions(object securityGroups, RaTables table, RaPermissionTypes permission)
        {
            int index = (int)table - 1;
            return index < _user.Permissions.Count && (ulong.Parse(_user.Permissions[index], CultureInfo.InvariantCulture) & (ulong)permission) != 0;
        }
    }

    public class RaMenuAccess
    {
        private readonly RaUserData _user;

        internal RaMenuAccess(RaUserData user)
        {
            _user = user;
        }

        public bool CheckMenuAccess(RaMenus menu)
        {
            return _user.Menus.Contains((int)menu);
        }
    }
}
