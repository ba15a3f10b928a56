using System;
using M5ServerTypes;
using M5ServerTypes.Utilities;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// An alarm pushed by the service (AlarmRaised callback). UnitId is the unit that raised it, GlobalUnitId the unit
    /// that reported it; domain and unit names, and the type's name, group and priority, are filled in by the client.
    /// </summary>
    public class RaAlarm
    {
        public RaAlarm(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, string paramEx, string textParam)
        {
            Id = id;
            DomainId = domainId;
            GlobalUnitId = unitId;
            UnitId = M5Converter.ParamToLocalUnitId(param1, unitId);
            UnitNumber = M5Converter.UnitIdToUnitNumber(UnitId);
            GlobalUnitNumber = M5Converter.UnitIdToUnitNumber(unitId);
            ExtensionNumber = M5Converter.UnitIdToExtensionNumber(unitId);
            int paramExNumber;
            IoNumber = int.TryParse(paramEx, out paramExNumber) ? M5Converter.ParamExToInputIoNumber(paramExNumber) : 0;
            TimeStamp = timestamp;
            AlarmText = alarmText;
            AlarmOptions = alarmOptions;
            AlarmState = alarmState;
            AlarmType = alarmType;
            TextParam = textParam;
        }

        public int Id { get; }
        public int AlarmType { get; }
        public string AlarmText { get; }
        public string AlarmTypeText { get; set; } = "";
        public string AlarmGroup { get; set; } = "";
        public int AlarmOptions { get; }
        public int AlarmState { get; set; }
        /// <summary>-1: the alarm belongs to no alarm area.</summary>
        public int AlarmAreaId { get; set; } = -1;
        public int UnitId { get; }
        public int UnitNumber { get; }
        public int GlobalUnitId { get; }
        public int GlobalUnitNumber { get; }
        public int ExtensionNumber { get; }
        public int IoNumber { get; }
        public int DomainId { get; }
        public DateTime TimeStamp { get; }
        /// <summary>'¤'-separated alarm parameters.</summary>
        public string TextParam { get; }
        /// <summary>
        /// The alarm must be reset (signed) by the operator.
        /// </summary>
        public bool NeedSigning => AlarmState == (int)Types.AlarmState.RA_ALARM_OFF_MUSTRESET || AlarmState == (int)Types.AlarmState.RA_ALARM_ON_MUSTRESET || NeedPassword;
        /// <summary>
        /// The alarm must be reset with a password.
        /// </summary>
        public bool NeedPassword => AlarmState == (int)Types.AlarmState.RA_ALARM_ON_MUSTRESET_PASSWORD || AlarmState == (int)Types.AlarmState.RA_ALARM_OFF_MUSTRESET_PASSWORD;
        public RaEvent.Prio Priority { get; set; } = RaEvent.Prio.Low;
        public bool DisplayInGui { get; set; } = true;
        public string DomainName { get; set; } = "";
        public string UnitName { get; set; } = "";
        public string Position { get; set; } = "";
    }
}
