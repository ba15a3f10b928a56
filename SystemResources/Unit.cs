namespace SystemResources
{
    /// <summary>
    /// Unit types, inputs and outputs, and the rules on unit and input numbers. A static class (not a namespace),
    /// since callers write both Unit.UnitType after "using SystemResources;" and "using static SystemResources.Unit;".
    /// </summary>
    public static class Unit
    {
        /// <summary>
        /// Unit types; RaServer stores them as numbers, and its numbering is not in the code. Mif800 and Mif810 are
        /// the offline units that the offline-device program tells apart by these names.
        /// </summary>
        public enum UnitType
        {
            NoUnitType,
            NOT_READABLE,
            Other,
            AccessControlUnit, AccessControlUnitWithCardReaders, AlarmCommunicationCenter, AndNetworkUnit,
            AndNetworkUnitWithCamera, AndNetworkUnitWithCard, AndNetworkUnitWithVideo, AutomaticPersonRecognition,
            AutomaticPersonRecognitionWithoutCamera, CombUnit, VirtualUnit, XtraLogicUnit,
            B9512, B9512G, Centralunit, CustomUnit,
            DbIo502452, DbIoDb, DbIoDbLi, DbIoDbLiLCD12, DbIoDbS, DbIoDbSL, DbIoNio, DbIoNioCeska, DbIoNioLukas,
            DbIoNioPb, DbIoNioSlovenska, DbIoPb, DbIoR20Pb, DbIoUc, ElectronicTimer, Timer,
            ReAccesory, ReAccesoryLukas, ReAce, ReAlarm, ReBPL, ReDoorInList, ReELS, ReFinger, ReIlu, ReIluRpa,
            ReInf50Easy, ReInf50EasyLogo, ReInf51, ReInf52, ReKeypad, ReKeypadBlue, ReKod, ReKodBLue, ReLim,
            ReLimBlue, ReLukas, ReMag, ReMag50, ReMag50Blue, ReMagBlue, ReMapR509, RePL, ReProx50DK, ReProx50DKBlue,
            ReProx50KH, ReProx50KHAntenna, ReProx50KI, ReProx50KIAntenna, ReProx52MHand, ReProx52MHandBle,
            ReProx52MHandBlue, ReProx53MHand, ReProx54, ReProx65, ReProx66, ReProxDKM, ReProxDKMBlue,
            ReProxLcd53MHand, ReProxTouch65, ReReader508, ReReader508Touch, ReReader508TouchWhite, ReReader509,
            ReTCp, ReTCpBlue, ReTel, ReU1, ReU3,
            Mif800, Mif810
        }

        public enum InputOutputType
        {
            None,
            Input,
            Output
        }

        /// <summary>
        /// Where a reader sits; a stored number, no member of which the code names.
        /// </summary>
        public enum ReaderPhysicalLocation
        {
        }

        /// <summary>
        /// The number of a unit's alarm input; inputs from 128 up are virtual.
        /// </summary>
        public enum AlarmInputTypeNumber
        {
        }

        /// <summary>
        /// Text ids of the alarm input types (string ids of the language files, not in the tree).
        /// </summary>
        public enum AlarmInputTypeText
        {
            GenericAlarm
        }

        public static class InputType
        {
            private const int FirstVirtualInput = 128;

            public static bool IsVirtualInput(AlarmInputTypeNumber inputNumber)
            {
                return (int)inputNumber >= FirstVirtualInput;
            }

            /// <summary>
            /// The code names no type text but the generic alarm, so every input gets it.
            /// </summary>
            public static AlarmInputTypeText GetInputTextId(AlarmInputTypeNumber inputNumber)
            {
                return AlarmInputTypeText.GenericAlarm;
            }
        }

        public static class UnitUtils
        {
            /// <summary>
            /// The central unit connection of a unit: bits 12 to 23 of its id.
            /// </summary>
            public static int ConnectionFromUnit(int unitId)
            {
                return (unitId & 0xFFF000) >> 12;
            }
        }
    }
}
