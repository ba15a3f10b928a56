/*
 * Defines the immutable payloads raised for server notifications: alarms, system events,
 * attendance, extra events, zone states, time ticks, work progress and asynchronous results. Each
 * class takes all its values through the constructor and exposes get-only properties, so one
 * handler cannot change what another handler sees. Only AsyncServerEventArgs adds a value of its
 * own, the local time of construction.
 */
using System;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// An alarm that RaServer reports; AlarmText is the first part of the text parameter.
    /// </summary>
    public class AlarmEventArgs : EventArgs
    {
        /// <summary>
        /// Copies every argument to its property unchanged; alarmText is supplied by the caller and
        /// is not split out of textParam here. Parameters are positional and several adjacent ones
        /// are ints, so a swapped argument still compiles.
        /// </summary>
        public AlarmEventArgs(int domainId, int unitId, DateTime timestamp, string typeText, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx, string textParam, int alarmOptions, string alarmText)
        {
            DomainId = domainId;
            UnitId = unitId;
            Timestamp = timestamp;
            TypeText = typeText;
            AlarmState = alarmState;
            AlarmType = alarmType;
            Id = id;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            ParamEx = paramEx;
            TextParam = textParam;
            AlarmOptions = alarmOptions;
            AlarmText = alarmText;
        }

        public int DomainId { get; }
        public int UnitId { get; }
        public DateTime Timestamp { get; }
        public string TypeText { get; }
        public int AlarmState { get; }
        public int AlarmType { get; }
        public int Id { get; }
        public int Param1 { get; }
        public int Param2 { get; }
        public int Param3 { get; }
        public string ParamEx { get; }
        public string TextParam { get; }
        public int AlarmOptions { get; }
        public string AlarmText { get; }
    }

    /// <summary>
    /// A system event that RaServer reports; Message is its formatted text.
    /// </summary>
    public class SystemEventEventArgs : EventArgs
    {
        /// <summary>
        /// As in AlarmEventArgs, the long run of int parameters (id, param1 to param3, evOptions,
        /// lPkCameraRelation, eventType) is positional, so call sites must keep this exact order;
        /// message is stored as given.
        /// </summary>
        public SystemEventEventArgs(int domainId, int unitId, DateTime timeStamp, string message, int id, int param1, int param2, int param3, string paramEx, string textParam, int evOptions, int lPkCameraRelation, int eventType)
        {
            DomainId = domainId;
            UnitId = unitId;
            TimeStamp = timeStamp;
            Message = message;
            Id = id;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            ParamEx = paramEx;
            TextParam = textParam;
            EvOptions = evOptions;
            LPkCameraRelation = lPkCameraRelation;
            EventType = eventType;
        }

        public int DomainId { get; }
        public int UnitId { get; }
        /// <summary>
        /// Named TimeStamp here but Timestamp in AlarmEventArgs, so code shared between the two
        /// cannot use one property name.
        /// </summary>
        public DateTime TimeStamp { get; }
        public string Message { get; }
        public int Id { get; }
        public int Param1 { get; }
        public int Param2 { get; }
        public int Param3 { get; }
        public string ParamEx { get; }
        public string TextParam { get; }
        public int EvOptions { get; }
        public int LPkCameraRelation { get; }
        public int EventType { get; }
    }

    /// <summary>
    /// The state of an attendance area after a move into it.
    /// </summary>
    public class AttendanceEventArgs : EventArgs
    {
        /// <summary>
        /// Stores every value as given with no range check, so the Bt and Dw values reach handlers
        /// exactly as passed; BstrZeroTime stays text and is not parsed into a DateTime.
        /// </summary>
        public AttendanceEventArgs(int moveZoneNumber, int btLevelNotZero, int btLevelHigh, int btMaxStayTimeAlarm, int btStoppedCount, int btStoppedAntiPassback, int dwCount, int dwTotalInCount, string bstrZeroTime)
        {
            MoveZoneNumber = moveZoneNumber;
            BtLevelNotZero = btLevelNotZero;
            BtLevelHigh = btLevelHigh;
            BtMaxStayTimeAlarm = btMaxStayTimeAlarm;
            BtStoppedCount = btStoppedCount;
            BtStoppedAntiPassback = btStoppedAntiPassback;
            DwCount = dwCount;
            DwTotalInCount = dwTotalInCount;
            BstrZeroTime = bstrZeroTime;
        }

        public int MoveZoneNumber { get; }
        public int BtLevelNotZero { get; }
        public int BtLevelHigh { get; }
        public int BtMaxStayTimeAlarm { get; }
        public int BtStoppedCount { get; }
        public int BtStoppedAntiPassback { get; }
        public int DwCount { get; }
        public int DwTotalInCount { get; }
        public string BstrZeroTime { get; }
    }

    /// <summary>
    /// An extra event of RaServer: its type and its argument text.
    /// </summary>
    public class ExtraEventArgs : EventArgs
    {
        /// <summary>
        /// EventArguments is kept as one unparsed string; handlers must split or parse it according
        /// to EventType.
        /// </summary>
        public ExtraEventArgs(int eventType, string eventArguments)
        {
            EventType = eventType;
            EventArguments = eventArguments;
        }

        public int EventType { get; }
        public string EventArguments { get; }
    }

    /// <summary>
    /// The state of an alarm zone (area).
    /// </summary>
    public class ZoneEventArgs : EventArgs
    {
        /// <summary>
        /// Carries a zone's state as raw ints; nothing here checks ArmingError or maps
        /// AlarmAreaState to an enum, so interpretation is left to handlers.
        /// </summary>
        public ZoneEventArgs(int zoneNumber, int alarmAreaState, int alarmStateParams, int armingError, int depZoneNr, int alarmOnOptions)
        {
            ZoneNumber = zoneNumber;
            AlarmAreaState = alarmAreaState;
            AlarmStateParams = alarmStateParams;
            ArmingError = armingError;
            DepZoneNr = depZoneNr;
            AlarmOnOptions = alarmOnOptions;
        }

        public int ZoneNumber { get; }
        public int AlarmAreaState { get; }
        public int AlarmStateParams { get; }
        public int ArmingError { get; }
        public int DepZoneNr { get; }
        public int AlarmOnOptions { get; }
    }

    /// <summary>
    /// Carries the system time as passed in; unlike AsyncServerEventArgs it is not replaced with
    /// the local clock.
    /// </summary>
    public class SystemTimeTickEventArgs : EventArgs
    {
        public SystemTimeTickEventArgs(DateTime systemTime)
        {
            SystemTime = systemTime;
        }

        public DateTime SystemTime { get; }
    }

    /// <summary>
    /// Progress or state of a work that RaServer does (WorkType, four parameters and a text).
    /// </summary>
    public class WorkInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Takes error before the four params, while AsyncServerEventArgs takes param before error,
        /// so arguments must be checked against each signature.
        /// </summary>
        public WorkInfoEventArgs(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo)
        {
            Id = id;
            WorkType = workType;
            Error = error;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            Param4 = param4;
            TextInfo = textInfo;
        }

        public int Id { get; }
        public int WorkType { get; }
        public int Error { get; }
        public int Param1 { get; }
        public int Param2 { get; }
        public int Param3 { get; }
        public int Param4 { get; }
        public string TextInfo { get; }
    }

    /// <summary>
    /// The result of an asynchronous work of RaServer, stamped with the time it was received.
    /// </summary>
    public class AsyncServerEventArgs : EventArgs
    {
        /// <summary>
        /// Stamps ReceivedDateTime with DateTime.Now at construction, so it records local time when
        /// this object is created; it is the only value not passed in, and the fields match
        /// AsyncServerEvent, which holds them with setters.
        /// </summary>
        public AsyncServerEventArgs(int id, int param, int error, string textInfo)
        {
            Id = id;
            Param = param;
            Error = error;
            TextInfo = textInfo;
            ReceivedDateTime = DateTime.Now;
        }

        public int Id { get; }
        public int Param { get; }
        public int Error { get; }
        public string TextInfo { get; }
        public DateTime ReceivedDateTime { get; }
    }
}
