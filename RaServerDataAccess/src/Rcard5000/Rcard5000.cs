/*
 * Adapts an RaCli server connection to the IRcard5000 contract. It reads configuration through
 * stored procedures on the repository and maps each row to a business object, and it sends
 * control, offline-unit and token requests to the RaCliConnection behind the connection. It also
 * turns the server's callbacks into .NET events. Every method that talks to the server casts the
 * IRaSystemConnection to RaSystemConnection, so any other implementation fails with
 * InvalidCastException. The callback events are raised only after SubscribeToEvents has attached
 * the handlers to a connection, and UnsubscribeToEvents detaches those same five handlers. The
 * offline-unit and token methods log any exception and rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using RACLILib;
using RaCliConnection = RACLILib.RaCliConnection;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Storage;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Converters;
using SystemResources;
using Rasysev;
using _clsSysEvents = Rasysev._clsSysEvents;
using Unit = DaldaLia.M5.BusinessObjects.Unit;

namespace DaldaLia.M5.RaServerDataAccess.Rcard5000
{
    public class Rcard5000 : IRcard5000
    {
        /// <summary>
        /// Used for debug traces of received callbacks and for logging exceptions before they are
        /// rethrown; it is not null-checked, so a null logger fails on first use.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Source of every stored-procedure read in this class; each query method passes the
        /// connection through so the repository runs against that server.
        /// </summary>
        private readonly IRepository _repository;

        #region IRcard5000 members
        /// <summary>
        /// Raised by RaCliAlarmHandler, so it fires only for connections passed to
        /// SubscribeToEvents; handlers run synchronously on the thread that delivers the server
        /// callback.
        /// </summary>
        public event EventHandler<AlarmEventArgs> AlarmAdded;
        public event EventHandler<SystemEventEventArgs> EventAdded;
        public event EventHandler<AttendanceEventArgs> AttendanceEventAdded;
        public event EventHandler<ExtraEventArgs> ExtraEventAdded;
        public event EventHandler<ZoneEventArgs> ZoneStateAdded;
        #endregion

        /// <summary>
        /// Stores both dependencies without validation; nothing is read from the server until a
        /// method is called with a connection.
        /// </summary>
        public Rcard5000(ILogger logger, IRepository repository)
        {
            _logger = logger;
            _repository = repository;
        }

        #region IRcard5000 members

        /// <summary>
        /// Attaches one handler per server callback. Calling this twice for the same connection
        /// attaches each handler twice, so every callback would then raise its event twice.
        /// </summary>
        public void SubscribeToEvents(IRaSystemConnection connection)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            targetClient.RaServerAlarm += RaCliAlarmHandler;
            targetClient.RaServerEventEx += RaCliRaServerEventExHandler;
            targetClient.AttendanceAreaState += RaCliRaServerAttendanceHandler;
            targetClient.EventEx += RaCliOnEventEx;
            targetClient.ZoneState += RaCliOnZoneState;
        }

        /// <summary>
        /// Detaches the handlers attached by SubscribeToEvents; it must receive the same
        /// connection, because the handlers are bound to that connection's RaCliConnection
        /// instance.
        /// </summary>
        public void UnsubscribeToEvents(IRaSystemConnection connection)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            targetClient.RaServerAlarm -= RaCliAlarmHandler;
            targetClient.RaServerEventEx -= RaCliRaServerEventExHandler;
            targetClient.AttendanceAreaState -= RaCliRaServerAttendanceHandler;
            targetClient.EventEx -= RaCliOnEventEx;
            targetClient.ZoneState -= RaCliOnZoneState;
        }

        /// <summary>
        /// Only connection and workId are used; the table, key and action arguments have no effect,
        /// so every notification triggers the same publish call as SynchronizationDone.
        /// </summary>
        public void DrawingConvertedChangedNotification(IRaSystemConnection connection, ConvertedTargetTable convertedTargetTable, int targetPrimeryKey, DrawingConvertedAction drawingConvertedAction, int workId)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            ((IRaCliConnection)targetClient).PublishDrawingsToSystem(workId);
        }

        public void SynchronizationDone(IRaSystemConnection connection, int workId)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            ((IRaCliConnection)targetClient).PublishDrawingsToSystem(workId);
        }

        public void ForceRefreshAllStates(IRaSystemConnection connection)
        {
            _logger.Debug("Force refresh all states");
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            // States are refreshed before the alarm list is requested.
            targetClient.RefreshAllStates();
            // Requests the full alarm list after the state refresh, so alarm callbacks can arrive
            // through RaCliAlarmHandler once the states are current.
            targetClient.GetAllAlarms();
        }

        /// <summary>
        /// Materializes the mapped units with ToList, so the stored procedure runs once per call.
        /// Id and UnitId both carry PkUnitNumber, and Address keeps its low 12 bits: for example
        /// 8197 (0x2005) &amp; 4095 gives 5.
        /// </summary>
        public IEnumerable<Unit> GetAllUnits(IRaSystemConnection connection)
        {
            return
           _repository.ReadObjects<UnitBase>(connection, "SP_14_F_All_Units_Restricted").
            Select(unitBase => new Unit
            {
                ChangedTimeStamp = unitBase.RaStamp,
                Id = unitBase.PkUnitNumber,
                UnitId = unitBase.PkUnitNumber,
                Name = unitBase.Name,
                Position = unitBase.Pos,
                BusType = unitBase.BusType,
                CentralUnitConnectionId = unitBase.ConNumber,
                DomainId = unitBase.RaSystem,
                LastEvent = unitBase.LastEvent,
                ParentUnitId = unitBase.Parent,
                State = unitBase.State,
                Version = unitBase.Version,
                Address = unitBase.PkUnitNumber & 4095
            }).ToList();
        }

        /// <summary>
        /// The attribute locks on this instance for each call, so commands sent through ControlUnit
        /// go out one at a time. A command of a type not listed below is ignored without any error.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        // Wrapper to handle different types of API-objects
        public void ControlUnit(IRaSystemConnection connection, AbstractRaCliCommand aCmnd)
        {
            // Each branch tests the type with is before casting with as, so the cast cannot yield
            // null there; a null aCmnd fails every test and falls through with no call.
            if (aCmnd is AlarmSectionCommand)
            {
                ControlAlarmSection(connection, aCmnd as AlarmSectionCommand);
            }
            else if (aCmnd is AlarmZoneCommand)
            {
                ControlAlarmZone(connection, aCmnd as AlarmZoneCommand);
            }
            else if (aCmnd is AttendanceCommand)
            {
                ControlAttendance(connection, aCmnd as AttendanceCommand);
            }
            else if (aCmnd is DoorCommand)
            {
                ControlDoor(connection, aCmnd as DoorCommand);
            }
            else if (aCmnd is DoorCommandUser)
            {
                ControlDoorUser(connection, aCmnd as DoorCommandUser);
            }
        }

        /// <summary>
        /// warning receives the server's return value, and syncStamp is filled by the call; options
        /// also comes back from the server but is not handed to the caller. When the call throws,
        /// warning keeps its incoming value and the exception is rethrown after logging.
        /// </summary>
        public byte[] GetOfflineUpdateData(IRaSystemConnection connection, int pkOfflineUnit, out string syncStamp, ref int warning)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            // The COM call takes a ref object, so it needs an initial value. The returned object
            // is cast to byte[], so the call must hand back a byte array.
            object blob = new byte[1];
            string options;

            try
            {
                // throw without an operand below rethrows the same exception, so callers see the
                // original stack trace.
                warning = targetClient.CreateOfflineUnitSettingBlob(pkOfflineUnit, ref blob, out options, out syncStamp);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
            return (byte[])blob;
        }

        /// <summary>
        /// Here the connection cast sits inside the try, so a wrong connection type is also logged
        /// before it is rethrown. On success the array that the server placed in blob is returned.
        /// </summary>
        public byte[] GetOfflineDeploymentData(IRaSystemConnection connection, int pkOfflineUnit)
        {
            object blob = new byte[1];

            try
            {
                RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
                targetClient.CreateOfflineDeploymentBlob(pkOfflineUnit, ref blob);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
            return (byte[])blob;
        }

        /// <summary>
        /// Asks the server to change the key of the given offline unit, with the second argument
        /// fixed at 1; any failure is logged and rethrown.
        /// </summary>
        public byte[] FinishOfflineCommit(IRaSystemConnection connection, int pkOfflineUnit)
        {
            object blob = new byte[1];

            try
            {
                RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
                targetClient.ChangeOfflineUnitKey(pkOfflineUnit, 1);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
            // blob is never passed to the server here, so this always returns the initial one-byte
            // array.
            return (byte[])blob;
        }

        /// <summary>
        /// Forwards the log data and unit details to the server in a single call. A null logData
        /// fails with NullReferenceException at the Length check inside the try, so it is logged
        /// and rethrown like a server error.
        /// </summary>
        public void SetOfflineLogData(IRaSystemConnection connection, int pkOfflineUnit, byte[] logData, string syncStamp, string readerOptions, int bootloaderVersion, int hardwareRevision, int firmwareVersion)
        {
            try
            {
                RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
                // An empty log is passed to the server as null.
                if (logData.Length == 0) logData = null;
                targetClient.SyncOfflineUnitEventsBlob(pkOfflineUnit, logData, syncStamp, readerOptions, bootloaderVersion, hardwareRevision, firmwareVersion);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// result receives the server's return value, and data is replaced by the key bytes the
        /// server hands back; the cast to byte[] requires the server to return a byte array.
        /// </summary>
        public byte[] GetOfflineUnitKeys(IRaSystemConnection connection, int pkOfflineUnit, ref int result)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            object data = new byte[1];

            try
            {
                result = targetClient.GetOfflineUnitKeys(pkOfflineUnit, ref data);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
            return (byte[])data;
        }
        #region API added 20160912
        /// <summary>
        /// length goes straight to the server. Because the hex conversion runs inside the try, an
        /// odd-length or non-hex token is logged and rethrown as well.
        /// </summary>
        public byte[] GetRandomData(IRaSystemConnection connection, int length)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            object data = new byte[1];
            try
            {
                string tmpData = string.Empty;
                // tmpData is overwritten by the out argument. If the server leaves it null, the
                // conversion below throws NullReferenceException.
                targetClient.GenerateRandomToken(length, out tmpData);
                // The token arrives as a hex string and is turned into raw bytes, so a string of
                // 2n digits gives n bytes.
                data = ConvertHexStringToByteArray(tmpData);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
            return (byte[])data;
        }

        /// <summary>
        /// Reads two hex digits per byte with the invariant culture. For example, "0A1F" gives
        /// {0x0A, 0x1F}, and "" gives an empty array. An odd length throws ArgumentException, and a
        /// non-hex pair throws FormatException from byte.Parse.
        /// </summary>
        public static byte[] ConvertHexStringToByteArray(string hexString)
        {
            // A null hexString throws NullReferenceException here, before any parsing.
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "ConvertHexStringToByteArray odd number of digits: {0}", hexString));
            }

            // The loop walks the output indexes and reads characters 2*index and 2*index+1. For
            // example, index 1 of "0A1F" reads "1F".
            byte[] hexAsBytes = new byte[hexString.Length / 2];
            for (int index = 0; index < hexAsBytes.Length; index++)
            {
                string byteValue = hexString.Substring(index * 2, 2);
                // NumberStyles.HexNumber accepts upper- and lower-case digits and allows leading
                // and trailing white space, so a pair such as " f" parses to 0x0F instead of
                // failing.
                hexAsBytes[index] = byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return hexAsBytes;
        }
        #endregion API added 20160912

        // Control commands
        private void ControlDoor(IRaSystemConnection connection, DoorCommand cmd)
        {
            // The connection cast runs before the null check, so a wrong connection type throws
            // even when cmd is null.
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            if (cmd == null) return;
            // -1 marks an unset id. Such a command is dropped without notice.
            if (cmd.UnitId != -1)
            {
                // The cast to byte keeps only the low 8 bits of CommandNumber in the default
                // unchecked context, so 0x105 is sent as 5.
                targetClient.DoorControl(cmd.UnitId, (byte)cmd.CommandNumber, cmd.Time, cmd.Message);
            }
        }
        /// <summary>
        /// Works like ControlDoor but also sends the user key and client information, with the same
        /// -1 rule for UnitId.
        /// </summary>
        private void ControlDoorUser(IRaSystemConnection connection, DoorCommandUser cmd)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            if (cmd == null) return;
            if (cmd.UnitId != -1)
            {
                targetClient.DoorControlUser(cmd.UnitId, (byte)cmd.CommandNumber, cmd.Time, cmd.PkUser, cmd.ClientInfo);
            }
        }

        /// <summary>
        /// Only Id guards this command. CommandNumber carries both the command and its parameter,
        /// which are split below.
        /// </summary>
        private void ControlAlarmZone(IRaSystemConnection connection, AlarmZoneCommand cmd)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;
            if (cmd == null) return;
            if (cmd.Id != -1)
            {
                // The low byte of CommandNumber is the zone command and the second byte is its
                // parameter. For example, 0x0203 sends command 3 with parameter 2. Bits above the
                // second byte are dropped.
                targetClient.AlarmZoneCommand(cmd.Id, cmd.CommandNumber & 0x000000FF,
                            (cmd.CommandNumber & 0x0000FF00) / 0x100);
            }
        }

        /// <summary>
        /// A Sign command resets the alarm that Id identifies, using the password and sign text.
        /// Every other command number goes unchanged to InputControl and needs both UnitId and IoId
        /// to be set.
        /// </summary>
        private void ControlAlarmSection(IRaSystemConnection connection, AlarmSectionCommand cmd)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            if (cmd == null) return;

            // Reset Alarm
            if (cmd.CommandNumber == (int)M5ServerTypes.Types.AlarmSectionControl.Sign)
            {
                if (cmd.Id != -1)
                {
                    targetClient.ResetAlarmEx(cmd.Id, cmd.Password, cmd.SignText);
                }
            }
            else
            {
                if (cmd.UnitId != -1)
                {
                    if (cmd.IoId != -1)
                    {
                        // The full CommandNumber is passed here, so the command value and
                        // ExtraParam reach the server without any masking.
                        targetClient.InputControl(cmd.UnitId, cmd.IoId, cmd.CommandNumber, cmd.ExtraParam, cmd.Auto);
                    }
                }
            }
        }

        private void ControlAttendance(IRaSystemConnection connection, AttendanceCommand cmd)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            if (cmd == null) return;

            // Only command numbers 0 to 4 are handled; any other number does nothing. Each case
            // skips the call when any field it uses is -1.
            switch (cmd.CommandNumber)
            {
                // Sets the area counter to LCount, so LCount must not be -1.
                case (int)AttendanceCommand.CommandType.ADJUST_COUNTER:
                    if (cmd.Id != -1)
                    {
                        if (cmd.LCount != -1)
                        {
                            targetClient.AttendanceAreaSetCounters(cmd.Id, cmd.LCount);
                        }
                    }
                    break;
                // Resets the whole area to zero and needs only the area Id.
                case (int)AttendanceCommand.CommandType.RESET:
                    if (cmd.Id != -1)
                    {
                        targetClient.AttendanceAreaSetZero(cmd.Id);
                    }
                    break;
                // Clears the count for the single card PkCard within the area.
                case (int)AttendanceCommand.CommandType.RESET_CARD:
                    if (cmd.Id != -1)
                    {
                        if (cmd.PkCard != -1)
                        {
                            targetClient.AttendanceAreaSetUserZero(cmd.Id, cmd.PkCard);
                        }
                    }
                    break;
                // Both stop cases send DwTime to the server; they differ only in whether counting
                // or anti-passback is stopped.
                case (int)AttendanceCommand.CommandType.STOP_COUNTER:
                    if (cmd.Id != -1)
                    {
                        if (cmd.DwTime != -1)
                        {
                            targetClient.AttendanceAreaStopCounters(cmd.Id, cmd.DwTime);
                        }
                    }
                    break;
                case (int)AttendanceCommand.CommandType.STOP_APB:
                    if (cmd.Id != -1)
                    {
                        if (cmd.DwTime != -1)
                        {
                            targetClient.AttendanceAreaStopAntipassback(cmd.Id, cmd.DwTime);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region GetAllEventWindows
        /// <summary>
        /// fkAdmin is passed as the procedure's id argument, and the row-to-business mapping is
        /// left entirely to EventWindowConverter.
        /// </summary>
        public IEnumerable<EventWindow> GetAllEventWindows(IRaSystemConnection connection, int fkAdmin)
        {  
            return EventWindowConverter.ToBusiness(
                _repository.ReadObjectsById<EventWindowBase>(connection, "SP_66_Get_All_By_Admin_And_Bitmask_Not_0", fkAdmin)); 
        }
        #endregion

        #region GetSystemTreeConnections
        public IEnumerable<Connection> GetSystemTreeConnections(IRaSystemConnection connection)
        {

            var conList = new List<Connection>();

            // Reads connections one domain at a time, so there is one repository call per domain
            // plus one for the domain list.
            foreach (var cl in _repository.ReadObjects<DomainBase>(connection, "SP_20_GetAll").Select(d => _repository.ReadObjectsById<ConnectionBase>(connection, "SP_3_Get_Connections_By_Domain", d.Number)))
            {
                // Maps Number to Id and RaSystem to SystemId; connections from all domains end up
                // in one flat list, in domain order.
                conList.AddRange(cl.Select(c => new Connection { Id = c.Number, Name = c.Name, SystemId = c.RaSystem }));
            }

            // The result is a fully built list, and it is empty when the domain procedure returns
            // no rows.
            return conList; 

        }

        #endregion
        #region GetAlarmTexts
        /// <summary>
        /// Copies each alarm text row field by field; ToList makes the procedure run once per call.
        /// </summary>
        public IEnumerable<AlarmText> GetAlarmTexts(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<AlarmTextBase>(connection, "SP_83_Get_All_Texts_And_Refs").
            Select(atb => new AlarmText
            {
                PkAlarmActionTextRef = atb.PkAlarmActionTextRef,
                ActionMessage = atb.ActionMessage,
                ActionTextType = atb.ActionTextType,
                FkConnection = atb.FkConnection,
                FkSource = atb.FkSource,
                FkUnit = atb.FkUnit,
                FkZone = atb.FkZone,
                Name = atb.Name,
                UnitIONumber = atb.UnitIONumber,
                SourceTableNumber = atb.SourceTableNumber,
                Type = atb.Type
            }).ToList();
        }
        #endregion
        #region GetIAlarmRefs
        /// <summary>
        /// Copies the alarm reference rows into IAlarmRefs objects with the same field names and
        /// materializes the result.
        /// </summary>
        public IEnumerable<IAlarmRefs> GetIAlarmRefs(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<IAlarmRefsBase>(connection, "SP_42_Get_All").
            Select(a => new IAlarmRefs
            {
                PkNumber = a.PkNumber,
                Type = a.Type,
                FkZone = a.FkZone,
                FkUnit = a.FkUnit,
                UnitIONumber = a.UnitIONumber,
                FkInOutType = a.FkInOutType,
                AlarmAddress = a.AlarmAddress,
                Options = a.Options
            }).ToList();
        }
        #endregion
        #region GetIAlarmTypes
        /// <summary>
        /// Copies every row into IAlarmTypes, including the WavData payload, and materializes the
        /// result with ToList.
        /// </summary>
        public IEnumerable<IAlarmTypes> GetIAlarmTypes(IRaSystemConnection connection)
        {

            return _repository.ReadObjects<IAlarmTypesBase>(connection, "SP_38_F_Get_All_Restricted").
            Select(a => new IAlarmTypes
            {
                FkConnection = a.FkConnection,
                Type = a.Type,
                Number = a.Number,
                RaSystem = a.RaSystem,
                AlarmGroupName = a.AlarmGroupName,
                AlarmPriority = a.AlarmPriority,
                Name = a.Name,
                WavData = a.WavData
            }).ToList();

        }
        #endregion
        #region GetIAlarmInputTypes
        /// <summary>
        /// Maps the input type rows, including the ON and OFF alarm type references, into a
        /// materialized list.
        /// </summary>
        public IEnumerable<IAlarmInputTypes> GetIAlarmInputTypes(IRaSystemConnection connection)
        {
            
            return _repository.ReadObjects<IAlarmInputTypesBase>(connection, "SP_39_Get_All_By_Name"). 
            Select(a => new IAlarmInputTypes
            {
                FkConnection = a.FkConnection,
                FkResistorLevel = a.FkResistorLevel,
                IAlarmTypeON = a.IAlarmTypeON,
                IAlarmTypeOFF = a.IAlarmTypeOFF,
                Options = a.Options,
                Type = a.Type,
                Name = a.Name,
                Number = a.Number,
                RaSystem = a.RaSystem
            }).ToList();
        }
        #endregion
        #region GetZones
        public IEnumerable<Zone> GetZones(IRaSystemConnection connection)
        {
            // The query is not materialized, so each enumeration of the result runs the stored
            // procedure again.
            return _repository.ReadObjects<ZoneBase>(connection, "SP_21_Get_All_Alarmzones").
            Select(z =>
                {
                    // Options is a '¤'-separated list. SingleOrDefault throws if more than one
                    // segment contains "bDisplayName" (case-insensitive). If none does, Name2 is
                    // set to "".
                    var privateData = z.Options.Split('¤').SingleOrDefault(s => s.IndexOf("bDisplayName", StringComparison.OrdinalIgnoreCase) != -1);
                    // Name2 takes the text after the first '=' in the matching segment, so
                    // "bDisplayName=Lobby" gives "Lobby" and "bDisplayName=a=b" gives only "a". A
                    // matching segment without '=' throws IndexOutOfRangeException, and a null
                    // Options throws NullReferenceException.
                    return privateData == null ? new Zone
                    {
                        Name = z.Name,
                        Number = z.Number,
                        Owner = z.Owner,
                        Name2 = ""
                    } : new Zone
                    {
                        Name = z.Name,
                        Number = z.Number,
                        Owner = z.Owner,
                        Name2 = privateData.Split('=')[1]
                    };
                });
        }
        #endregion
        #region Get GetServerInfo
        public ServerInfo GetServerInfo(IRaSystemConnection connection)
        {
            RaCliConnection targetClient = ((RaSystemConnection)connection).RaCliConnection;

            // Builds a '¤'-separated "key=value" string that starts with the server version,
            // followed by the permission flags in a fixed order.
            var serverInfoString = targetClient.Version;
            // bool.ToString writes "True" or "False", so the string reads, for example,
            // "<version>¤CanSeeEvents=True¤CanSeeAlarms=False".
            serverInfoString += "¤CanSeeEvents=" + connection.CanSeeEvents.ToString();
            serverInfoString += "¤CanSeeAlarms=" + connection.CanSeeAlarms.ToString();
            serverInfoString += "¤CanSeeSystem=" + connection.CanSeeSystem.ToString();
            serverInfoString += "¤CanUseRControl=" + connection.CanUseRControl.ToString();
            serverInfoString += "¤CanSeeUsers=" + connection.CanSeeUsers.ToString();
            serverInfoString += "¤CanSeeMessages=" + connection.CanSeeMessages.ToString();
            serverInfoString += "¤CanSeeBookings=" + connection.CanSeeBookings.ToString();

            // An empty PersonalSettings splits into a single empty segment that matches no key, so
            // the result ends with "¤AutoLogoutTime=0".
            var personalSettings = targetClient.PersonalSettings;
            // Each '¤' segment is split at '=', and the loop reads s[1], so every segment of
            // PersonalSettings must contain '='. Key matching is ordinal and case-sensitive.
            string[][] personalSettingPairs = personalSettings.Split('¤').Select(s => s.Split('=')).ToArray();

            var isAutoLogoutActive = false;
            string autoLogoutTime = "";
            // Segments can appear in any order. If a key repeats, a later AutoLogoutTime
            // overwrites an earlier one, and any AutoLogoutUse of "1" turns the flag on.
            foreach (var s in personalSettingPairs)
            {
                if (s[0].Equals("AutoLogoutUse") && s[1].Equals("1"))
                {
                    isAutoLogoutActive = true;
                }
                else if (s[0].Equals("AutoLogoutTime"))
                {
                    // The value is stored with its leading separator so it can be appended to
                    // serverInfoString as it stands.
                    autoLogoutTime = "¤" + s[0] + "=" + s[1];
                }
            }

            // AutoLogoutTime is reported only when AutoLogoutUse is "1". Otherwise it is reported
            // as 0, and it is left out entirely when active but no AutoLogoutTime key exists.
            if (!isAutoLogoutActive)
                serverInfoString += "¤AutoLogoutTime=0";
            else
                serverInfoString += autoLogoutTime;
            
            
            
            // The composed string is the only data the returned ServerInfo carries.
            var serverInfo = new ServerInfo
            {
                ServerInfoString = serverInfoString,
            };

            return serverInfo;
        }
        #endregion
        #region Server Events

        /// <summary>
        /// Copies go into locals because GetFormatedSysEvent takes every argument by ref. The
        /// formatted result is used for logging and for TypeText, while subscribers get the
        /// original values.
        /// </summary>
        private void RaCliAlarmHandler(
            int id,
            int alarmState,
            int unitId,
            String time,
            int alarmType,
            int param1,
            int param2,
            int param3,
            String paramEx,
            String textParam,
            int domainId,
            int alarmOptions)
        {
            var eventParser = new clsSysEvents();
            int eventId = id;
            int eventUnitId = unitId;
            string eventTime = time;
            int eventType = alarmType;
            int eventParam1 = param1;
            int eventParam2 = param2;
            int eventParam3 = param3;
            string eventParamEx = paramEx;
            string eventTextParam = textParam;
            int eventDomainId = domainId;
            bool formatFlag = false;
            // The formatter receives copies in place of the callback arguments, and formatFlag
            // starts as false; only the result's TypeText is used below.
            FormatedSysEv eventResult = ((_clsSysEvents)eventParser).GetFormatedSysEvent(ref eventId, ref eventUnitId, ref eventTime, ref eventType,
                ref eventParam1, ref eventParam2, ref eventParam3, ref eventParamEx, ref eventTextParam, ref eventDomainId, ref formatFlag);
            _logger.Debug("Alarm received: " + eventResult);

            // t only drives the fallback text. Subscribers still receive the unmasked alarmType.
            int t = alarmType;
            string text = "-";
            // When bits 16 to 23 of alarmType are set, only the low byte names the enum value. For
            // example, 0x00010005 maps to 5, while 0x00000105 is used as is.
            if (((alarmType & 0x00FF0000) / 0x00010000) > 0)
                t = alarmType & 0x000000FF;
            // An AlarmType value with no named member formats as its decimal number, for example
            // "5".
            text = ((M5ServerTypes.Types.AlarmType)t).ToString() ?? "";

            // Split always returns at least one element, so text always ends up as the first '¤'
            // segment of textParam, which is empty when textParam is empty. The enum name above is
            // only a fallback.
            var textParams = textParam.Split('¤');
            if (textParams.Length > 0)
                text = textParams[0];

            // The event is raised on the thread that runs this handler. Nothing is raised when
            // there are no subscribers.
            if (AlarmAdded != null)
                AlarmAdded(this, new AlarmEventArgs(domainId, unitId, RaTimeStampHelper.Parse(time), eventResult.TypeText, alarmState, alarmType, id, param1, param2, param3, paramEx, textParam, alarmOptions, text));
        }

        /// <summary>
        /// Formats the event like RaCliAlarmHandler, but it has no alarm state or text fallback; it
        /// forwards evOptions, the camera relation key and the raw type to subscribers.
        /// </summary>
        private void RaCliRaServerEventExHandler(int id, int unitId, string time, int type, int param1, int param2, int param3, string paramEx, string textParam, int domainId, int evOptions, int lPkCameraRelation)
        {
            var eventParser = new clsSysEvents();
            int eventId = id;
            int eventUnitId = unitId;
            string eventTime = time;
            int eventType = type;
            int eventParam1 = param1;
            int eventParam2 = param2;
            int eventParam3 = param3;
            string eventParamEx = paramEx;
            string eventTextParam = textParam;
            int eventDomainId = domainId;
            bool formatFlag = false;
            FormatedSysEv eventResult = ((_clsSysEvents)eventParser).GetFormatedSysEvent(ref eventId, ref eventUnitId, ref eventTime, ref eventType,
                ref eventParam1, ref eventParam2, ref eventParam3, ref eventParamEx, ref eventTextParam, ref eventDomainId, ref formatFlag);
            _logger.Debug("Event received: " + eventResult);

            // The formatted TypeText goes with the event, while all other values are the original
            // callback arguments.
            if (EventAdded != null)
                EventAdded(this, new SystemEventEventArgs(domainId, unitId, RaTimeStampHelper.Parse(time), eventResult.TypeText, id, param1, param2, param3, paramEx, textParam, evOptions, lPkCameraRelation, type));

        }

        /// <summary>
        /// Passes the nine attendance values to subscribers unchanged and in the same order;
        /// nothing is parsed or formatted here.
        /// </summary>
        private void RaCliRaServerAttendanceHandler(
            int movezonenumber,
            int btlevelnotzero,
            int btlevelhigh,
            int btmaxstaytimealarm,
            int btstoppedcount,
            int btstoppedantipassback,
            int dwcount,
            int dwtotalincount,
            String bstrzerotime)
        {
            _logger.Debug("Attendence event received!");

            // Nothing is raised when there are no subscribers; the debug line above is logged
            // either way.
            if (AttendanceEventAdded != null)
                AttendanceEventAdded(this, new AttendanceEventArgs(movezonenumber, btlevelnotzero, btlevelhigh, btmaxstaytimealarm, btstoppedcount, btstoppedantipassback, dwcount, dwtotalincount, bstrzerotime));
        }

        /// <summary>
        /// Forwards the extra-event type and its string parameter exactly as the server sent them.
        /// </summary>
        private void RaCliOnEventEx(
            int eventExType,
            String bstrParam)
        {
            _logger.Debug("Extra event received!");

            if (ExtraEventAdded != null)
            {
                ExtraEventAdded(this, new ExtraEventArgs(eventExType, bstrParam));
            }
        }

        /// <summary>
        /// Forwards the six zone-state values unchanged. Decoding the state and the arming error is
        /// left to subscribers of ZoneStateAdded.
        /// </summary>
        private void RaCliOnZoneState(
            int zoneNumber,
            int alarmAreaState,
            int alarmStateParams,
            int armingError,
            int depZoneNr,
            int bAlarmOnOptions)
        {
            _logger.Debug("Zone event received!");

            if (ZoneStateAdded != null)
            {
                ZoneStateAdded(this, new ZoneEventArgs(zoneNumber, alarmAreaState, alarmStateParams, armingError, depZoneNr, bAlarmOnOptions));
            }
        }

        #endregion
    }
}
