/*
 * Holds one system event. The constructor derives the unit, global unit, extension and I/O numbers
 * through M5Converter, and the client sets the display members later.
 */
using System;
using M5ServerTypes.Utilities;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// A system event pushed by the service (NewEvent callback). Domain and unit names are filled in by the client.
    /// </summary>
    public class RaEvent
    {
        /// <summary>
        /// Alarm priorities; a lower value is more urgent.
        /// </summary>
        public enum Prio
        {
            /// <summary>
            /// High, Medium and Low take the enum values 0, 1 and 2.
            /// </summary>
            High,
            Medium,
            Low
        }

        public RaEvent(int domainId, int unitId, DateTime timestamp, string message, int evOptions, int eventType, int param1, string paramEx)
        {
            DomainId = domainId;
            UnitId = unitId;
            TimeStamp = timestamp;
            Message = message;
            EvOptions = evOptions;
            EventType = eventType;
            // UnitNumber is derived from param1, while GlobalUnitNumber and ExtensionNumber are
            // derived from unitId.
            UnitNumber = M5Converter.ParamToUnitNumber(param1);
            GlobalUnitNumber = M5Converter.UnitIdToUnitNumber(unitId);
            ExtensionNumber = M5Converter.UnitIdToExtensionNumber(unitId);
            int paramExNumber;
            // A paramEx that is null, empty or not an integer, such as "abc", gives IoNumber 0. A
            // value such as "12" goes through ParamExToInputIoNumber(12).
            IoNumber = int.TryParse(paramEx, out paramExNumber) ? M5Converter.ParamExToInputIoNumber(paramExNumber) : 0;
        }

        public int EventType { get; }
        public string Message { get; }
        public int EvOptions { get; }
        public int UnitId { get; }
        public int UnitNumber { get; }
        public int GlobalUnitNumber { get; }
        public int ExtensionNumber { get; }
        public int IoNumber { get; }
        public int DomainId { get; }
        public DateTime TimeStamp { get; }
        public bool DisplayInGui { get; set; } = true;
        public string DomainName { get; set; } = "";
        public string UnitName { get; set; } = "";
        public string Position { get; set; } = "";
        public string DisplayUnitNumber { get; set; } = "";
    }
}
