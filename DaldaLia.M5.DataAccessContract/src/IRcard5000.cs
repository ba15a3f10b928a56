/*
 * Declares what the clients call on RaServer: five live events, plus methods that each take the
 * logged-on connection as their first argument. Live events, unit control, the offline-unit
 * exchange of byte arrays and the lists that clients load all go through this one interface.
 * GetOfflineUpdateData hands back a sync stamp through an out parameter, and SetOfflineLogData
 * takes a sync stamp back along with the unit's log and hardware details.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract.RaCliCommand;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// RaServer's live events, unit control, offline-unit data and the lists that the clients load.
    /// </summary>
    public interface IRcard5000
    {
        /// <summary>
        /// Listeners attach to these events, while SubscribeToEvents and UnsubscribeToEvents are
        /// each called with a connection.
        /// </summary>
        event EventHandler<AlarmEventArgs> AlarmAdded;
        event EventHandler<SystemEventEventArgs> EventAdded;
        event EventHandler<AttendanceEventArgs> AttendanceEventAdded;
        event EventHandler<ExtraEventArgs> ExtraEventAdded;
        event EventHandler<ZoneEventArgs> ZoneStateAdded;

        void SubscribeToEvents(IRaSystemConnection connection);
        void UnsubscribeToEvents(IRaSystemConnection connection);
        void DrawingConvertedChangedNotification(IRaSystemConnection connection, ConvertedTargetTable convertedTargetTable, int targetPrimeryKey, DrawingConvertedAction drawingConvertedAction, int workId);
        void SynchronizationDone(IRaSystemConnection connection, int workId);
        void ForceRefreshAllStates(IRaSystemConnection connection);
        IEnumerable<Unit> GetAllUnits(IRaSystemConnection connection);
        void ControlUnit(IRaSystemConnection connection, AbstractRaCliCommand aCmnd);
        /// <summary>
        /// The warning parameter is ref, so the caller's value goes in and the method may replace
        /// it; the sync stamp comes out alongside the returned bytes.
        /// </summary>
        byte[] GetOfflineUpdateData(IRaSystemConnection connection, int pkOfflineUnit, out string syncStamp, ref int warning);
        byte[] GetOfflineDeploymentData(IRaSystemConnection connection, int pkOfflineUnit);
        byte[] FinishOfflineCommit(IRaSystemConnection connection, int pkOfflineUnit);
        void SetOfflineLogData(IRaSystemConnection connection, int pkOfflineUnit, byte[] logData, string syncStamp, string readerOptions, int bootloaderVersion, int hardwareRevision, int firmwareVersion);
        /// <summary>
        /// The result parameter is ref as well: it starts from the caller's value and returns
        /// beside the keys.
        /// </summary>
        byte[] GetOfflineUnitKeys(IRaSystemConnection connection, int pkOfflineUnit, ref int result);
        byte[] GetRandomData(IRaSystemConnection connection, int length);
        IEnumerable<EventWindow> GetAllEventWindows(IRaSystemConnection connection, int fkAdmin);
        IEnumerable<Connection> GetSystemTreeConnections(IRaSystemConnection connection);
        IEnumerable<AlarmText> GetAlarmTexts(IRaSystemConnection connection);
        IEnumerable<IAlarmRefs> GetIAlarmRefs(IRaSystemConnection connection);
        IEnumerable<IAlarmTypes> GetIAlarmTypes(IRaSystemConnection connection);
        IEnumerable<IAlarmInputTypes> GetIAlarmInputTypes(IRaSystemConnection connection);
        IEnumerable<Zone> GetZones(IRaSystemConnection connection);
        ServerInfo GetServerInfo(IRaSystemConnection connection);
    }

    /// <summary>
    /// The table of a converted drawing whose change is published; no member is named by the code.
    /// </summary>
    public enum ConvertedTargetTable
    {
    }

    /// <summary>
    /// What happened to a converted drawing that is published; no member is named by the code.
    /// </summary>
    public enum DrawingConvertedAction
    {
    }
}
