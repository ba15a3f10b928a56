/*
 * Defines, inside one static class, the numeric vocabulary of an alarm and access-control system.
 * Its enums give explicit integer values to event codes, protocol commands, data and error
 * numbers, bit masks, size limits, and the states of alarm areas, doors, alarm sections and
 * arming. There is no behaviour and no shared state; the types only put names on numbers, so a raw
 * number becomes a name by a cast to the right enum, and a cast back gives the number. Several
 * enums hold many unrelated prefix groups in one type, and many values carry more than one name,
 * so a number alone does not say which name was meant. Every value is written out, so reordering
 * members never changes a number.
 */
using System;

namespace M5ServerTypes
{
    /// <summary>
    /// Used only as a container, so every enum is reached as Types.Name. No enum states an
    /// underlying type, so each is int. That is why NmtType can hold 0x80000 and
    /// CARD_USERID_STOPPED 0x40000000, though most values fit a byte or a 16-bit word. Because
    /// several members often share a value, Enum.ToString on such a value may return any of its
    /// names, and a switch cannot use two names of one value as case labels: the compiler rejects
    /// the duplicate label.
    /// </summary>
    public static class Types
    {
        #region ALARM -hantering
        /// <summary>
        /// Codes 0 to 15 with 255 for invalid. NONE and SWITCH are both 0, so a cast of 0 equals
        /// both names. The restore actions here are 8, 9 and 10; AlarmType gives its like-named
        /// restore types the different numbers 248, 249 and 247, so one enum's restore number
        /// cannot be cast into the other.
        /// </summary>
        public enum AlarmAreaControl
        {
            MANOVER_ALARM_NONE = 0,
            MANOVER_ALARM_SWITCH = 0,        /* manoverhantering OFF */

            MANOVER_ALARM_ON = 1,        /* AO bildas */
            MANOVER_ALARM_OFF = 2,        /* AO bildas */
            MANOVER_ALARM_AUTO_OFF = 3,        /* AO bildas */
            MANOVER_ALARM_STATE = 4,        /* Zon för fel/olarmsstatus krebbrade (CHC) */
            MANOVER_ALARM_NORMAL = 5,        /* Zon för fel/olarmsstatus krebbrade (CHC) */
            MANOVER_ALARM_WALKTEST = 6,        /* växling till eller ifrån walktest */
            MANOVER_ALARM_SERVICE = 7,        /* växling till eller ifrån service */

            MANOVER_ALARM_RESTORE_AUTO = 8,      /* agera AO auto reset*/
            MANOVER_ALARM_RESTORE_MANUAL = 9,      /* väckra AO larm */

            MANOVER_ALARM_OUTPUT_RESTORE = 10,      /* Bell and utgångar off */
            MANOVER_ALARM_BELL_RESTORE = 11,      /* Bell off */
            MANOVER_ALARM_ERROR_RESTORE = 12,      /* Restore feldatabasen */
            MANOVER_ALARM_CHIME = 13,      /* växling till eller ifrån kimet */
            MANOVER_ALARM_BELL_TEST = 14,      /* testa ringklockan */
            MANOVER_ALARM_AUTOONDELAY_BUY = 15,      /* we buy AO*/

            /// <summary>
            /// The only code above 15, and the largest value a byte holds, so it lies well outside
            /// the run of real actions.
            /// </summary>
            MANOVER_ALARM_ILLEGAL = 255,      /* Ogiltig */

        }

        /* Events */

        public enum EventType
        {
            /// <summary>
            /// Several numbering groups share this one type. EVENT_ codes run from 0 to 211, with
            /// 254 and 255. The EVENTEX_TYPE codes run 1 to 7, the EVENT_PROP flags are 1, 2 and 4,
            /// and each EVENTPARAM_ group starts again at 0. The number 1 is thus
            /// EVENT_USER_OK_SYSTEMCARD, EVENTEX_TYPE_ATTENDANCE_USER, EVENT_PROP_SAVE and four
            /// EVENTPARAM_ names at once, so a raw number must be read with the group it belongs
            /// to. default(EventType) is 0, which is EVENT_NULL among other names.
            /// </summary>
            EVENT_NULL = 0,
            EVENT_USER_OK_SYSTEMCARD = 1,
            EVENT_OK_DOORBUTTON = 2,
            EVENT_SYSTEM_ALARM = 3,
            EVENT_USER_OK_ALARM = 4,
            EVENT_USER_OK_IN = 5,
            EVENT_USER_OK_OUT = 6,
            EVENT_OK_PIN = 7,
            EVENT_USER_ILL_UNDEF = 8,
            EVENT_USER_ILL_ID = 9,
            EVENT_USER_ILL_STOPPED = 10,
            EVENT_USER_ILL_PIN = 11,
            EVENT_USER_ILL_DATE = 12,
            EVENT_USER_ILL_READER = 13,
            EVENT_USER_ILL_TIME = 14,
            EVENT_USER_ILL_ALARM = 15,
            EVENT_USER_ILL_ALARM_ON = 16,
            EVENT_USER_ILL_ALARM_OFF = 17,
            EVENT_USER_ILL_TIMEOUT = 18,
            EVENT_USER_ILL_TWOCARD = 19,
            EVENT_USER_ILL_TELE = 20,
            EVENT_USER_OK_ALARM_ON = 21,
            EVENT_USER_OK_ALARM_OFF = 22,
            EVENT_USER_OK_TCODE_DOOR = 23,
            EVENT_USER_OK_TCODE_PIN = 24,
            EVENT_USER_OK_TCODE_OFF = 25,
            EVENT_USER_OK_ALARM_NONE = 26,
            EVENT_USER_OK_LOGIN = 27,
            EVENT_USER_OK_LOGOUT = 28,
            EVENT_USER_OK_PASSBOOK = 29,
            EVENT_USER_OK_PASSUNBOOK = 30,
            EVENT_USER_OK_PASSSTART = 31,
            EVENT_USER_OK_PASSCANCEL = 32,
            EVENT_USER_OK_PASSEND = 33,
            EVENT_USER_OK_NOTUSED = 34,
            EVENT_USER_OK_PHONE = 35,
            EVENT_USER_OK_CARDLOGIN = 36,
            EVENT_USER_OK_CARDLOGOUT = 37,
            EVENT_USER_INPUT_OMIT_ON = 38,
            EVENT_USER_INPUT_OMIT_OFF = 39,
            EVENT_OK_TCODE_PIN = 40,
            EVENT_OK_NULLOPEN = 41,
            EVENT_USER_INPUT_RESTORE = 42,
            EVENT_USER_RESTORE = 43,
            EVENT_USER_ZONE_WALKTEST = 44,
            EVENT_USER_ZONE_SERVICE = 45,
            EVENT_USER_ILL_NOPHONE = 46,
            EVENT_USER_ILL_MANOVER = 47,
            EVENT_USER_ILL_ONEDOOR = 48,
            EVENT_USER_ILL_MOVEZONE = 49,
            /// <summary>
            /// From 50 to 59, and again from 62 to 67, the codes come in pairs with the on or good
            /// state even and its opposite the next odd number. Examples: POWER_ON 50 and POWER_OFF
            /// 51, COMOK 58 and COMERR 59, UPS_OK 66 and UPS_ERROR 67. COMNEW 60 and CRYPTERROR 61
            /// stand alone.
            /// </summary>
            EVENT_SYSTEM_POWER_ON = 50,
            EVENT_SYSTEM_POWER_OFF = 51,
            EVENT_SYSTEM_POWER_OK = 52,
            EVENT_SYSTEM_POWER_ERROR = 53,
            EVENT_SYSTEM_BATTERY_OK = 54,
            EVENT_SYSTEM_BATTERY_LOW = 55,
            EVENT_SYSTEM_OK = 56,
            EVENT_SYSTEM_ERROR = 57,
            EVENT_SYSTEM_COMOK = 58,
            EVENT_SYSTEM_COMERR = 59,
            EVENT_SYSTEM_COMNEW = 60,
            EVENT_SYSTEM_CRYPTERROR = 61,
            EVENT_SYSTEM_ONLINE = 62,
            EVENT_SYSTEM_OFFLINE = 63,
            EVENT_SYSTEM_LRMSEND_OK = 64,
            EVENT_SYSTEM_LRMSEND_ERROR = 65,
            /// <summary>
            /// Values from 64 to 80 are declared out of numeric order (69 before 68, 75 before 74,
            /// 70 after 80). Order in the source has no effect because each value is explicit, and
            /// Enum.GetValues returns values sorted by their magnitude. The codes 79 and 81 to 89
            /// have no name.
            /// </summary>
            EVENT_SYSTEM_LRMSEND_START = 69,
            EVENT_SYSTEM_PROG_LOCK = 68,
            EVENT_SYSTEM_UPS_OK = 66,
            EVENT_SYSTEM_UPS_ERROR = 67,
            /// <summary>
            /// This pair runs odd then even, 71 and 72, unlike the even-first pairs above.
            /// </summary>
            EVENT_SYSTEM_RECIVER_LINE_OK = 71,
            EVENT_SYSTEM_RECIVER_LINE_ERROR = 72,
            EVENT_USER_INPUT_EVENT_SIGN = 73,
            EVENT_SYSTEM_DATETIME = 75,
            EVENT_SYSTEM_SERVICE_STATE = 74,
            EVENT_USER_OK_ALARM_BUY = 77,
            EVENT_USER_SYSTEM_TEST = 76,
            EVENT_SYSTEM_LRMSEND_INFO = 78,
            EVENT_SYSTEM_ILL_CONNECT = 80,
            EVENT_USER_ZONE_NORMAL = 70,
            /// <summary>
            /// The USER_OK codes restart at 90 after the gap above 80 and run to 94 with each
            /// number used once.
            /// </summary>
            EVENT_USER_OK_INFOREAD = 90,
            EVENT_USER_OK_INFOSIGN = 91,
            EVENT_USER_OK_NOTIFY = 92,
            EVENT_USER_OK_BALANCE = 93,
            EVENT_USER_OK_REMINDER = 94,

            /// <summary>
            /// For codes 101 to 113 the matching _OFF name is the _ON code plus 50. For example,
            /// EVENT_IO_DOOR_FORCED_ON 104 pairs with EVENT_IO_DOOR_FORCED_OFF 154, and
            /// EVENT_IO_BOLT_UNLOCK_ON 113 with 163.
            /// </summary>
            EVENT_IO_ALARM_ON = 101,
            EVENT_IO_TAMP_ALARM_ON = 102,
            EVENT_IO_USER_ALARM_ON = 103,
            EVENT_IO_DOOR_FORCED_ON = 104,
            EVENT_IO_DOOR_UNCLOSED_ON = 105,
            EVENT_IO_SILENT_ALARM_ON = 106,
            EVENT_IO_KEYLOCKED_ON = 107,
            EVENT_IO_LARM_OUTPUT_ON = 108,
            EVENT_IO_DOOR_UNLOCKED_ON = 109,
            EVENT_IO_DOOR_OPEN_ON = 110,
            EVENT_IO_SAB_ALARM_ON = 111,
            EVENT_IO_POWERFAIL_ON = 112,
            EVENT_IO_BOLT_UNLOCK_ON = 113,
            /// <summary>
            /// BOLTFAULT_ON is 115 but its _OFF is 164, not 165, because 165 is already
            /// EVENT_IO_INPUTEX_ON. EVENT_IO_ALARM_ON_ERROR 114 has no _OFF name.
            /// </summary>
            EVENT_IO_DOOR_BOLTFAULT_ON = 115,
            EVENT_IO_ALARM_ON_ERROR = 114,



            EVENT_IO_ALARM_OFF = 151,
            EVENT_IO_TAMP_ALARM_OFF = 152,
            EVENT_IO_USER_ALARM_OFF = 153,
            EVENT_IO_DOOR_FORCED_OFF = 154,
            EVENT_IO_DOOR_UNCLOSED_OFF = 155,
            EVENT_IO_SILENT_ALARM_OFF = 156,
            EVENT_IO_KEYLOCKED_OFF = 157,
            EVENT_IO_LARM_OUTPUT_OFF = 158,
            EVENT_IO_DOOR_UNLOCKED_OFF = 159,
            EVENT_IO_DOOR_OPEN_OFF = 160,
            EVENT_IO_SAB_ALARM_OFF = 161,
            EVENT_IO_POWERFAIL_OFF = 162,
            EVENT_IO_BOLT_UNLOCK_OFF = 163,
            EVENT_IO_DOOR_BOLTFAULT_OFF = 164,

            /// <summary>
            /// Codes 165 to 174 come in runs: INPUTEX and OUTPUTEX each take four consecutive codes
            /// ON, OFF, ARMED, UNARMED, and ALARMEX takes ON 169 and OFF 170 between them.
            /// </summary>
            EVENT_IO_INPUTEX_ON = 165,
            EVENT_IO_INPUTEX_OFF = 166,
            EVENT_IO_INPUTEX_ARMED = 167,
            EVENT_IO_INPUTEX_UNARMED = 168,
            EVENT_ALARMEX_ON = 169,
            EVENT_ALARMEX_OFF = 170,
            EVENT_IO_OUTPUTEX_ON = 171,
            EVENT_IO_OUTPUTEX_OFF = 172,
            EVENT_IO_OUTPUTEX_ARMED = 173,
            EVENT_IO_OUTPUTEX_UNARMED = 174,

            /// <summary>
            /// The move-zone codes 175 to 182 are consecutive. The level and maximum-stay
            /// conditions each use two adjacent numbers, in the order the names show.
            /// </summary>
            EVENT_IO_MOVEZONE_ZERO = 175,
            EVENT_IO_MOVEZONE_NOTZERO = 176,
            EVENT_IO_MOVEZONE_LEVEL_LOW = 177,
            EVENT_IO_MOVEZONE_LEVEL_HIGH = 178,
            EVENT_IO_MOVEZONE_MAXSTAY_ON = 179,
            EVENT_IO_MOVEZONE_MAXSTAY_OFF = 180,
            EVENT_IO_INPUTEX_ARMERROR_ON = 181,
            EVENT_IO_INPUTEX_ARMERROR_OFF = 182,

            /// <summary>
            /// Declared 191, 192, 190, 193, 194, 195, so EVENT_IO_CMIS_ALARM at 190 is the lowest
            /// of the group though listed third.
            /// </summary>
            EVENT_IO_CMIS_START = 191,
            EVENT_IO_CMIS_STOP = 192,
            EVENT_IO_CMIS_ALARM = 190,
            EVENT_IO_CMIS_COM_ERROR = 193,
            EVENT_IO_CMIS_COM_OK = 194,
            EVENT_IO_CMIS_TANKALARM = 195,


            /// <summary>
            /// Six ON/OFF pairs from 200 to 211, each with ON even and OFF the next number.
            /// DOOR_OPEN is 200 and 201, UNCLOSED 210 and 211.
            /// </summary>
            EVENT_STAT_DOOR_OPEN_ON = 200,
            EVENT_STAT_DOOR_OPEN_OFF = 201,
            EVENT_STAT_DOOR_FORCED_ON = 202,
            EVENT_STAT_DOOR_FORCED_OFF = 203,
            EVENT_STAT_TAMP_ALARM_ON = 204,
            EVENT_STAT_TAMP_ALARM_OFF = 205,
            EVENT_STAT_USER_ALARM_ON = 206,
            EVENT_STAT_USER_ALARM_OFF = 207,
            EVENT_STAT_ALARM_ON = 208,
            EVENT_STAT_ALARM_OFF = 209,
            EVENT_STAT_DOOR_UNCLOSED_ON = 210,
            EVENT_STAT_DOOR_UNCLOSED_OFF = 211,

            /// <summary>
            /// One below EVENT_UNKNOWN 255, so both sit at the top of the byte range, apart from
            /// every ordinary event code, the highest of which is 211.
            /// </summary>
            EVENT_EXTENDED = 254,

            /// <summary>
            /// These seven codes repeat the numbers 1 to 7 of the first EVENT_ codes.
            /// RaExtraEventType below takes 1, 6 and 7 from this group.
            /// </summary>
            EVENTEX_TYPE_ATTENDANCE_USER = 1,
            EVENTEX_TYPE_ATTENDANCE_SETZERO = 2,
            EVENTEX_TYPE_MAX_IDLE_TIMEOUT = 3,
            EVENTEX_TYPE_ATTENDANCELIST_DONE = 4,
            EVENTEX_TYPE_ATTENDANCELIST_USER = 5,
            EVENTEX_TYPE_INPUTEX_STATUS = 6,

            EVENTEX_TYPE_UNIT_STATUS = 7,

            /// <summary>
            /// Single bits that can be combined: EVENT_PROP_SAVE | EVENT_PROP_SAVE_B is 0x05, and
            /// all three together give 0x07. As numbers they equal EVENT_USER_OK_SYSTEMCARD 1,
            /// EVENT_OK_DOORBUTTON 2 and EVENT_USER_OK_ALARM 4.
            /// </summary>
            EVENT_PROP_SAVE = 0x01,
            EVENT_PROP_SAVE_A = 0x02,
            EVENT_PROP_SAVE_B = 0x04,
            EVENT_UNKNOWN = 255,





            /// <summary>
            /// Declared from 4 down to 0. The values 0, 1 and 2 for MAN, AUTO and FAST are the same
            /// numbers NmtType gives ZONE_ALARM_ONOFF_MAN, _AUTO and _FAST.
            /// </summary>
            EVENTPARAM_ALARM_ON_ERROR = 4,
            EVENTPARAM_ALARM_ONOFF_RES = 3,
            EVENTPARAM_ALARM_ONOFF_FAST = 2,
            EVENTPARAM_ALARM_ONOFF_AUTO = 1,
            EVENTPARAM_ALARM_ONOFF_MAN = 0,

            /// <summary>
            /// Four PIN parameters, 0 to 3, with 0 as the unspecified case, as in each EVENTPARAM_
            /// group here.
            /// </summary>
            EVENTPARAM_PIN_TIMEOUT = 3,
            EVENTPARAM_PIN_CANCEL = 2,
            EVENTPARAM_PIN_WRONG = 1,
            EVENTPARAM_PIN_UNSPEC = 0,

            /// <summary>
            /// The STOPPED_ parameters cover 0 to 16 with each value named once, declared from
            /// highest to lowest.
            /// </summary>
            EVENTPARAM_STOPPED_ZONE_TRANSACTION = 16,
            EVENTPARAM_STOPPED_ZONE_LEVELHIGH = 15,
            EVENTPARAM_STOPPED_ENTER_FIRSTTIME = 14,
            EVENTPARAM_STOPPED_CHECKOUT = 13,
            EVENTPARAM_STOPPED_DOOR_LOCKED = 12,
            EVENTPARAM_STOPPED_DOOR_BLOCKED = 11,
            EVENTPARAM_STOPPED_SERVICE = 10,
            EVENTPARAM_STOPPED_ALARMACCESS = 9,
            EVENTPARAM_STOPPED_ANTIPASSBACK_OUT = 8,
            EVENTPARAM_STOPPED_ANTIPASSBACK_IN = 7,

            EVENTPARAM_STOPPED_PASSES_LEFT = 6,

            EVENTPARAM_STOPPED_VACATION_ACCGRP = 5,
            EVENTPARAM_STOPPED_VACATION_CARD = 4,
            EVENTPARAM_STOPPED_STOPPED_ACCGRP = 3,
            EVENTPARAM_STOPPED_STOPPED_TELE = 2,
            EVENTPARAM_STOPPED_STOPPED_CARD = 1,
            EVENTPARAM_STOPPED_UNSPEC = 0,


            /// <summary>
            /// The UNDEF_ parameters cover 0 to 10 once each. TELESHORTID (10) is declared in among
            /// the lower values, after NOZONEACCESS 9 and CONFIGERR 8.
            /// </summary>
            EVENTPARAM_UNDEF_NOZONEACCESS = 9,

            EVENTPARAM_UNDEF_CONFIGERR = 8,
            EVENTPARAM_UNDEF_PASSTYPE = 7,
            EVENTPARAM_UNDEF_TELESHORTID = 10,
            EVENTPARAM_UNDEF_TELETIMECODE = 6,
            EVENTPARAM_UNDEF_TELEUNLOCKDORR = 5,
            EVENTPARAM_UNDEF_TELERINGCOUNT = 4,
            EVENTPARAM_UNDEF_TELEOUT = 3,
            EVENTPARAM_UNDEF_TELEIN = 2,
            EVENTPARAM_UNDEF_NOACCESS = 1,
            EVENTPARAM_UNDEF_UNSPEC = 0,


        } /* EventType */
        #endregion

        #region KONSTANTER - programstandardvärden

        #region NMT
        /// <summary>
        /// One flat enum that carries many unrelated prefix groups: commands, data ids, errors,
        /// masks, limits, palette slots, symbols and more. The prefix, not the type, tells which
        /// group a member is in. Numbers collide freely between groups; 0 alone is NMT_UNIT_ALL,
        /// NMT_CMD_NONE, NMT_BMT_ALL, NMT_ERROR_OK and many others. A cast such as (NmtType)3
        /// therefore has no single meaning, and its ToString may give a name from any group holding
        /// 3.
        /// </summary>
        public enum NmtType
        {
            /// <summary>
            /// OK_GROUPACK 22 belongs with the NMT_ERROR_ numbers further down. NMT_CMD_ERROR 126
            /// and NMT_CMD_EXTENDED 127 are the two highest values that still leave bit 0x80
            /// (NMT_CMD_ANSWER) clear.
            /// </summary>
            NMT_ERROR_OK_GROUPACK = 22,
            NMT_CMD_ERROR = 126,
            NMT_CMD_EXTENDED = 127,

            /// <summary>
            /// These four ids fill 42 to 45 between NMT_DATA_ZONE_LOCAL_PROP 41 and
            /// NMT_DATA_MEASURE_PROP 46. With the NMT_DATA_ list further down, every data id from 0
            /// to 46 is named except 29.
            /// </summary>
            NMT_DATA_ALARMGLOBAL = 42,
            NMT_DATA_ALARMPOOL = 43,
            NMT_DATA_ALARMRECIVERS = 45,
            NMT_DATA_ALARMTYPES = 44,



            NMT_MSG_TERMINAL = 9,
            /// <summary>
            /// The bell user types map onto bell types by adding 13: BELLUSER_TYPE_DEFAULT 0 + 13
            /// is BELLTYPE_DEFAULT 13, and BELLUSER_TYPE_USER2 2 + 13 is BELLTYPE_USER2 15.
            /// </summary>
            BELLUSER_TYPE_DEFAULT = 0,
            BELLUSER_TYPE_USER3 = 3,
            BELLUSER_TYPE_USER2 = 2,
            BELLUSER_TYPE_USER1 = 1,
            /// <summary>
            /// The BELLTYPE_ codes use every number from 0 to 19 exactly once, though they are
            /// declared out of order. BELLTYPE_MAX_COUNT equals the highest code, 19, and
            /// BELLTYPE_MAX_BITMASK 0x1F keeps five bits, which hold any of them: 19 &amp; 0x1F is
            /// 19.
            /// </summary>
            BELLTYPE_READINFOMSG = 19,
            BELLTYPE_USER3 = 16,
            BELLTYPE_USER2 = 15,
            BELLTYPE_USER1 = 14,
            BELLTYPE_DEFAULT = 13,
            BELLTYPE_ARMED_EXIT_25 = 18,
            BELLTYPE_ARMED_EXIT_75 = 17,
            BELLTYPE_ARMED_IN_25 = 8,
            BELLTYPE_ARMED_IN_75 = 7,
            BELLTYPE_ARMED_ON = 6,
            BELLTYPE_ARMING_25 = 4,
            BELLTYPE_ARMING_75 = 3,
            BELLTYPE_ARMING_ERROR = 5,
            BELLTYPE_FIRE_B = 10,
            BELLTYPE_FIRE_A = 9,
            BELLTYPE_MAX_BITMASK = 0x1F,
            BELLTYPE_MAX_COUNT = 19,
            BELLTYPE_ALARM_B = 12,
            BELLTYPE_ALARM_A = 11,
            BELLTYPE_MANOVER_BEEP = 2,
            BELLTYPE_NONE = 0,
            BELLTYPE_DOOR_NOT_CLOSED = 1,
            /// <summary>
            /// The priorities run from LOW 0 to HIGH 15, so each fits four bits. NO_FIRE_END 12 and
            /// NO_DELAY_END 14 lie between them.
            /// </summary>
            BELL_PRIO_LOW = 0,
            BELL_PRIO_NO_FIRE_END = 12,
            BELL_PRIO_NO_DELAY_END = 14,
            BELL_PRIO_HIGH = 15,
            /// <summary>
            /// The NMT_EXTERN_ names are spread over three places in this enum, but together they
            /// number 1 to 38 with each value used once.
            /// </summary>
            NMT_EXTERN_ZONE_GROUP_STATE = 27,
            NMT_EXTERN_LRMSEND_STATE = 26,
            NMT_EXTERN_LRMSEND_CONTROL = 25,
            NMT_EXTERN_ZONE_ARMING_ERROR = 24,
            NMT_EXTERN_SEARCH_BUSY = 38,
            NMT_EXTERN_ZONE_LOCAL_CHANGED = 34,

            /// <summary>
            /// The symbol numbers come in blocks: 0 to 11, 30 to 37, 40 to 44 and 70 to 75. Within
            /// a block the order of declaration is not always numeric, as with the electric symbols
            /// 30 and 31 listed after 37.
            /// </summary>
            NMT_SYMBOL_NONE = 0,
            NMT_SYMBOL_WASH = 1,
            NMT_SYMBOL_TUMBLER = 2,
            NMT_SYMBOL_IRON = 3,
            NMT_SYMBOL_LAUNDRY = 4,
            NMT_SYMBOL_GARAGE = 5,
            NMT_SYMBOL_HOUSE = 6,
            NMT_SYMBOL_GUEST = 7,
            NMT_SYMBOL_SAUNA = 8,
            NMT_SYMBOL_SUN = 9,
            NMT_SYMBOL_GYM = 10,
            NMT_SYMBOL_SPA = 11,
            NMT_SYMBOL_WATER_COLD = 32,
            NMT_SYMBOL_WATER_HOT = 33,
            NMT_SYMBOL_HEATING = 34,
            NMT_SYMBOL_GAS = 35,
            NMT_SYMBOL_TEMP = 36,
            NMT_SYMBOL_PULS = 37,
            NMT_SYMBOL_ELECTRIC = 30,
            NMT_SYMBOL_ELECTRIC_REACTIVE = 31,

            /// <summary>
            /// The flags follow the LANGUAGE_ numbering below, offset by 39. LANGUAGE_SWEDISH 1 +
            /// 39 is NMT_SYMBOL_FLAGSWE 40, and LANGUAGE_FINNISH 5 + 39 is NMT_SYMBOL_FLAGFIN 44.
            /// </summary>
            NMT_SYMBOL_FLAGSWE = 40,
            NMT_SYMBOL_FLAGENG = 41,
            NMT_SYMBOL_FLAGDAN = 42,
            NMT_SYMBOL_FLAGNOR = 43,
            NMT_SYMBOL_FLAGFIN = 44,

            NMT_SYMBOL_REMMACHINEOFF = 74,
            NMT_SYMBOL_REMMACHINEON = 75,
            NMT_SYMBOL_REMPASSOFF = 72,
            NMT_SYMBOL_REMPASSON = 73,
            NMT_SYMBOL_PERSONME = 70,
            NMT_SYMBOL_MELARGE = 71,

            NMT_EXTERN_INPUT_WARNSTATE = 35,
            NMT_EXTERN_ZONE_INPUT_SEARCHEX = 36,
            NMT_EXTERN_ZONE_INPUT_UNITSEX = 37,
            NMT_EXTERN_IO_ACK = 7,
            NMT_EXTERN_IO_REQUEST = 8,
            NMT_EXTERN_IO_TRIG = 6,

            /// <summary>
            /// NMT_UNIT_READER has the same value, 0, as NMT_UNIT_ALL, so a unit value of 0 prints
            /// under either name. CON at 15 is the highest of the four numbers.
            /// </summary>
            NMT_UNIT_ALL = 0,
            NMT_UNIT_CENTRAL = 1,
            NMT_UNIT_IO = 2,
            NMT_UNIT_READER = 0,  //R3000
            NMT_UNIT_CON = 15,

            // Intelligent commands passed on in the NMT-protocol
            NMT_CMD_NONE = 0,
            /// <summary>
            /// Single high bits. The plain commands 1 to 28 lie below both of them, so for example
            /// 0x80 | 7 gives 0x87, and 0x87 &amp; 0x3F gives 7 back.
            /// </summary>
            NMT_CMD_FLASH = 0x40,
            NMT_CMD_ANSWER = 0x80,

            /// <summary>
            /// The commands 1 to 28 each have one name; RESET 19 is declared before GET_LASTERROR
            /// 18. A second run, 64 to 68, follows further down.
            /// </summary>
            NMT_CMD_GET_VERSION = 1,
            NMT_CMD_ROUTE_CLR = 2,
            NMT_CMD_ROUTE_UPDATE = 3,
            NMT_CMD_ROUTE_LOCK = 4,
            NMT_CMD_SCAN_BMTS = 5,
            NMT_CMD_SCAN_UNITS = 6,
            NMT_CMD_GET_CONFIG = 7,
            NMT_CMD_SET_CONFIG = 8,
            NMT_CMD_BMT_TEST = 9,
            NMT_CMD_EVENTS_STOP = 10,
            NMT_CMD_EVENTS_INIT = 11,
            NMT_CMD_EVENTS_GETSTAT = 12,
            NMT_CMD_EVENTS_START = 13,
            NMT_CMD_MEMORY_RESET = 14,
            NMT_CMD_SET_CRYPTKEY = 15,
            NMT_CMD_DATA_READ = 16,
            NMT_CMD_WS_IDREADER = 17,
            NMT_CMD_RESET = 19,
            NMT_CMD_GET_LASTERROR = 18,
            NMT_CMD_BOOK_CATEGORY = 20,
            NMT_CMD_BOOK_ACTIVATE = 21,
            NMT_CMD_PHONE_CALL = 22,
            NMT_CMD_PHONE_STATUS = 23,
            NMT_CMD_BMT_VERSION = 24,
            NMT_CMD_BMT_ERRORINFO = 25,
            NMT_CMD_BOOK_SETCATEGORY = 26,
            NMT_CMD_DATA_CONFIGEX = 27,
            NMT_CMD_SET_CONFIGEX = 28,



            /// <summary>
            /// SERVICESTATE 65 is declared after DOOR_CONTROL 66 and PROG_LOCK 67. The run still
            /// covers 64 to 68 once each.
            /// </summary>
            NMT_CMD_CRYPT_REQUIRED = 64,
            NMT_CMD_DOOR_CONTROL = 66,
            NMT_CMD_PROG_LOCK = 67,
            NMT_CMD_SERVICESTATE = 65,
            NMT_CMD_SYSTEM_UPDATED = 68,

            // NMT-functions
            NMT_BMT_NONE = 0x3F,
            /// <summary>
            /// The unit types are 0x00 to 0x07 plus 0x23 and 0x24. NMT_BMT_NONE is 0x3F, the value
            /// with all six low bits set, above every type code here. BNP_COUNT and TNP_COUNT are
            /// both 16.
            /// </summary>
            NMT_BMT_ALL = 0x00,
            NMT_BMT_MMP = 0x01,
            NMT_BMT_CAN = 0x02,
            NMT_BMT_CAN2 = 0x03,   /* Type of gerenal purpous (Cat 5 network) */
            NMT_BMT_PID = 0x04,   /* Type of external console card (Old type)*/
            NMT_BMT_RSP = 0x05,
            NMT_BMT_SNP = 0x06,
            NMT_BMT_BNP = 0x07,
            NMT_BMT_BNP_COUNT = 16,
            NMT_BMT_TSL = 0x23,
            NMT_BMT_TNP = 0x24,
            NMT_BMT_TNP_COUNT = 16,

            /// <summary>
            /// Port codes 0 to 9, each once, with 0 meaning the unit is not used.
            /// </summary>
            NMT_BMT_PORT_IGNORE = 0,   /* Don't use this BMT-unit */
            NMT_BMT_PORT_ASC0 = 1,
            NMT_BMT_PORT_ASC1 = 2,
            NMT_BMT_PORT_SPICOM1 = 3,
            NMT_BMT_PORT_CAN1 = 4,
            NMT_BMT_PORT_CAN2 = 5,
            NMT_BMT_PORT_ETHERNET = 6,  /* Ethernet */
            NMT_BMT_PORT_IP = 7,        /* IP */
            NMT_BMT_PORT_UPS = 8,         /* C40 specific port: UPS-port */
            NMT_BMT_PORT_LS50 = 9,        /* C40 specific port: LS50e-port */

          



            /// <summary>
            /// The receiver types 0 to 8 use the same numbers, name for name, as the LTP_TT_ codes
            /// further down (SIA3 1, CONTACTID 2 ... DEBUG 8), so a value can be cast from one name
            /// to the other. Line types 0 to 3 fit in two bits, and send groups 0 to 7 fit in
            /// three.
            /// </summary>
            NMT_ALARMRECIVER_TYPE_NONE = 0,
            NMT_ALARMRECIVER_TYPE_SIA3 = 1,
            NMT_ALARMRECIVER_TYPE_CONTACTID = 2,
            NMT_ALARMRECIVER_TYPE_IPXML = 3,
            NMT_ALARMRECIVER_TYPE_DTMF = 4,
            NMT_ALARMRECIVER_TYPE_VOICE = 5,
            NMT_ALARMRECIVER_TYPE_SMS = 6,
            NMT_ALARMRECIVER_TYPE_SNMP = 7,
            NMT_ALARMRECIVER_TYPE_DEBUG = 8,
            NMT_ALARM_LINETYPE_AUTO = 0,
            NMT_ALARM_LINETYPE_PSTN = 1,
            NMT_ALARM_LINETYPE_GSM = 2,
            NMT_ALARM_LINETYPE_RESERVED = 3,
            NMT_ALARM_SENDGROUP_OFF = 0,
            NMT_ALARM_SENDGROUP_1 = 1,
            NMT_ALARM_SENDGROUP_2 = 2,
            NMT_ALARM_SENDGROUP_3 = 3,
            NMT_ALARM_SENDGROUP_4 = 4,
            NMT_ALARM_SENDGROUP_5 = 5,
            NMT_ALARM_SENDGROUP_6 = 6,
            NMT_ALARM_SENDGROUP_ALARMTYPE = 7,

            /// <summary>
            /// ACCESSGROUP_TYPE_ is a plain code from 0 to 4, while FLAG_ is a set of single bits
            /// from 1 to 32 that combine: STOPPED | VACATION is 3. The FLAGEX_ bits reuse 1, 2 and
            /// 4, so FLAG and FLAGEX values cannot be merged into one number without collisions.
            /// </summary>
            ACCESSGROUP_TYPE_PASS = 0,
            ACCESSGROUP_TYPE_BOOK = 1,
            ACCESSGROUP_TYPE_INCALL = 2,
            ACCESSGROUP_TYPE_OUTCALL = 3,
            ACCESSGROUP_TYPE_ALARM = 4,
            ACCESSGROUP_FLAG_STOPPED = 1,
            ACCESSGROUP_FLAG_VACATION = 2,
            ACCESSGROUP_FLAG_ALARMON = 4,
            ACCESSGROUP_FLAG_ALARMOFF = 8,
            ACCESSGROUP_FLAG_TWOCARD1 = 16,
            ACCESSGROUP_FLAG_TWOCARD2 = 32,
            ACCESSGROUP_FLAGEX_ALARMACCESS = 1,
            ACCESSGROUP_FLAGEX_SERVICE = 2,
            ACCESSGROUP_FLAGEX_DISABILITY = 4,
            /// <summary>
            /// The card-series commands set and clear a state in pairs: STOPPED 2 and UNSTOPPED 3,
            /// VACATION 4 and NOVACATION 5. ERASE is 1, and 0 means no command.
            /// </summary>
            CMD_CARD_SERIES_NONE = 0x00,
            CMD_CARD_SERIES_ERASE = 1,
            CMD_CARD_SERIES_STOPPED = 2,
            CMD_CARD_SERIES_UNSTOPPED = 3,
            CMD_CARD_SERIES_VACATION = 4,
            CMD_CARD_SERIES_NOVACATION = 5,
            DOOR_EMERGENCY_NONE = 0,
            DOOR_EMERGENCY_UNLOCK = 1,
            DOOR_EMERGENCY_LOCK = 2,
            DOOR_EMERGENCY_BLOCK = 3,
            DOOR_EMERGENCY_UNLOCK_ONEDOOR = 4,
            DOOR_EMERGENCY_LOCK_ONEDOOR = 5,
            /// <summary>
            /// PROG_LOCK_ is a plain code from 0 to 2. PROG_MODULE_ is a set of the bits 1 to 64,
            /// so RBOOK | ALARMSEND | ZMOVE is 1 + 8 + 32 = 41, and all seven modules together make
            /// 127.
            /// </summary>
            PROG_LOCK_NONE = 0,
            PROG_LOCK_SETTINGS = 1,
            PROG_LOCK_REMOTE = 2,
            PROG_MODULE_RBOOK = (1 << 0),
            PROG_MODULE_TELECALL = (1 << 1),
            PROG_MODULE_ALARMEX = (1 << 2),
            PROG_MODULE_ALARMSEND = (1 << 3),
            PROG_MODULE_NMTEX = (1 << 4),
            PROG_MODULE_ZMOVE = (1 << 5),
            PROG_MODULE_MEASURE = (1 << 6),
            PROG_SERVICE_START = (0x10),
            PROG_SERVICE_END = (0x11),

            NMT_EXTERN_INPUT_STATE_ZONE = 13,
            NMT_EXTERN_INPUT_NORMAL_SUM = 18,
            NMT_EXTERN_INPUT_NORMAL_ASK = 16,
            NMT_EXTERN_INPUT_NORMAL_STATE = 17,
            NMT_EXTERN_INPUT_CONTROL = 23,
            NMT_EXTERN_LRMSEND_EVENT = 20,
            NMT_EXTERN_LRMSEND_GETEVENT = 19,
            NMT_EXTERN_MOVE_STATE = 28,
            NMT_EXTERN_MOVE_LIST = 29,
            NMT_EXTERN_MOVE_INIT_LIST = 30,
            NMT_EXTERN_MOVE_TRANS_BEGIN = 31,
            NMT_EXTERN_MOVE_TRANS_ACCESS = 32,
            NMT_EXTERN_MOVE_TRANS_END = 33,
            NMT_EXTERN_ZONE_REQUEST = 12,
            NMT_EXTERN_ZONE_INPUT_SEARCH = 21,
            NMT_EXTERN_ZONE_INPUT_UNITS = 22,
            NMT_EXTERN_ZONE_ACK = 11,
            NMT_EXTERN_ZONE_CONTROL = 10,
            NMT_EXTERN_ZONE_STATE = 9,
            NMT_EXTERN_ZONE_STATE_SYSTEM = 15,
            NMT_EXTERN_ZONE_INPUT_CONTROL = 14,
            NMT_EXTERN_TSL_OPEN = 1, /* Call from serial driver */
            NMT_EXTERN_TSL_CLOSE = 2,   /* Call from serial driver */
            NMT_EXTERN_TSL_DATA = 3,   /* Call from serial driver */
            NMT_EXTERN_TSL_XON = 4,   /* Call from serial driver */
            NMT_EXTERN_TSL_XOFF = 5,    /* Call from serial driver */


            /// <summary>
            /// NMT_FTP_ message codes run 1 to 6. The READ_ and WRITE_ sub-codes are a separate
            /// small numbering in which 0 is NONE in both. NMT_FTP_DATASIZE 64 is well below
            /// NMT_MAX_DATASIZE 255.
            /// </summary>
            NMT_FTP_READ = 1,
            NMT_FTP_WRITE = 2,
            NMT_FTP_DATA = 3,
            NMT_FTP_ACK = 4,
            NMT_FTP_NACK = 5,
            NMT_FTP_CANCEL = 6,
            NMT_FTP_READ_NONE = 0,/* Up- and download */
            NMT_FTP_READ_BMTUNITS = 2, /* Upload */
            NMT_FTP_WRITE_NONE = 0,/* Up- and download */
            NMT_FTP_WRITE_FLASH = 1, /* Downlaod */
            NMT_FTP_DATASIZE = 64,
            NMT_FTP_DATA_TIMEOUT = 6 /* En sekund */,
            INTYPE_TESTTYPE_NONE = 0,/* test OFF */
            INTYPE_TESTTYPE_WALKTEST = 1, /* Walktest and BRAInet test */
            INTYPE_TESTTYPE_SERVICE = 2, /* Servicetest and BRAInet test */
            /// <summary>
            /// INPUT_ARMED_ uses 0, 1 and 2 for none, on and off, the same numbers and order as
            /// OUTPUT_ARMED_ANY, _ON and _OFF further down.
            /// </summary>
            INPUT_ARMED_NONE = 0,
            INPUT_ARMED_ON = 1,
            INPUT_ARMED_OFF = 2,
            INPUT_ALARMMAX_NONE = 0,
            INPUT_ALARMMAX_OMIT = 1,
            INPUT_ALARMMAX_NOLOGG = 2,

            INPUT_SABTYPE_AUTO = 0,
            INPUT_SABTYPE_INPUT = 1,
            INPUT_SABTYPE_TAMPER = 2,
            INPUT_SABTYPE_SYSERR = 3,
            INPUT_TYPE_NONE = 0,
            INPUT_TYPE_ONOFF = 1,

            /// <summary>
            /// A 16-bit time word splits with these masks. For 0x8005, 0x8005 &amp; IO_TYPE_MASK
            /// (0xC000) gives 0x8000, which is both IO_LIN and IO_SECOND, and 0x8005 &amp;
            /// IO_TIME_MASK gives 5. For 0x0005 the type bits are 0, which is both IO_MILLISEC and
            /// IO_NONE.
            /// </summary>
            IO_NONE = 0x0000,
            IO_FOUT = 0x4000,
            IO_LIN = 0x8000,
            IO_SECOND = 0x8000,
            IO_MILLISEC = 0x0000,
            IO_TIME_MASK = 0x7fff,
            IO_TYPE_MASK = 0xC000,
            /// <summary>
            /// IOBYTE_INFINITE_ON and IO_TYPE_CLASS_MASK are both 0xFF00, the high byte of a 16-bit
            /// word: 0x1234 &amp; 0xFF00 gives 0x1200.
            /// </summary>
            IOBYTE_INFINITE_ON = 0xFF00,
            IO_TYPE_CLASS_MASK = 0xFF00,
            /// <summary>
            /// In each pair of thresholds the LOW/HIGH values lie inside the SAB_LOW/SAB_HIGH
            /// values. For DIGITAL the order is 0x00 &lt; 0x61 &lt; 0x94 &lt; 0xFF, and for
            /// BAL2200K it is 0x30 &lt; 0x91 &lt; 0x9A &lt; 0xC1.
            /// </summary>
            IO_ANA_DIGITAL_SAB_LOW = 0x0000,
            IO_ANA_DIGITAL_SAB_HIGH = 0x00FF,
            IO_ANA_DIGITAL_HIGH = 0x0094,
            IO_ANA_DIGITAL_LOW = 0x0061,
            IO_ANA_BAL2200K_SAB_LOW = 0x0030,
            IO_ANA_BAL2200K_SAB_HIGH = 0x00C1,
            IO_ANA_BAL2200K_HIGH = 0x009A,
            IO_ANA_BAL2200K_LOW = 0x0091,
            /// <summary>
            /// IO_INFINITE_OFF is 0, the same as IO_NONE. The other special values fill the top of
            /// the 16-bit range, 0xFFF0 to 0xFFFF; the two numbers 0xFFFC and 0xFFFD are not named.
            /// </summary>
            IO_INFINITE_OFF = 0x0000,
            IO_INFINITE_ON = 0xFFFF, // old style
            IO_INFINITE_TURN = 0xFFF5,  /* Turn the status value */
            IO_INHIBIT_END = 0xFFF3,
            IO_INHIBIT_OFF = 0xFFF1,
            IO_INHIBIT_ON = 0xFFF2,

            /// <summary>
            /// Single input bits: combining IO_INPUT_ACTIVE_LOW with IO_INPUT_SEND_POSITIVE gives
            /// 0x30. The two output flags reuse 0x0010 and 0x0080, so input and output flag values
            /// print under each other's names.
            /// </summary>
            IO_INPUT_UNUSED = 0x0000,
            IO_INPUT_DUBBEL = 0x0001,  
            IO_INPUT_ACTIVE_LOW = 0x0010,
            IO_INPUT_SEND_POSITIVE = 0x0020, /* Send positive event on alarm*/
            IO_INPUT_SEND_NEGATIVE = 0x0040, /* Send negative event on alarm*/
            IO_INPUT_EXTENDED = 0x0080, /* Extended settings in table */
            IO_OUTPUT_ACTIVE_LOW = 0x0010,
            IO_OUTPUT_EXTENDED = 0x0080, /* Extended settings in table */
            /// <summary>
            /// 0xFFEF is one below IO_USE_LOCAL 0xFFF0, the lowest special value. Any time up to
            /// IO_MAX_TIME therefore never equals one of the codes from 0xFFF0 to 0xFFFF.
            /// </summary>
            IO_MAX_TIME = 0xFFEF,  /* Maximum time */
            IO_STATE_UNKNOWN = 0xFFF6,
            IO_USE_EXTPARAM = 0xFFF4, /* Use External param */
            IO_USE_LOCAL = 0xFFF0,  /* Use local values */
            IO_USE_LOCAL_OFF = 0xFFF7,  /* Use local values - OFF */
            IO_USE_LOCAL_ON = 0xFFF8,  /* Use local values - ON */
            IO_SABOTAGE_LOW = 0xFFF9,
            IO_SABOTAGE_MIDDLE = 0xFFFA,
            IO_SABOTAGE_HIGH = 0xFFFB,
            IO_UPDATE = 0xFFFE,
            /// <summary>
            /// IO_NMT_UNIT_INTERN shares 0xFFFE with IO_UPDATE, and IO_NMT_UNIT_ME shares 0xFFFF
            /// with IO_INFINITE_ON. Within this one enum, such a value prints under either name.
            /// </summary>
            IO_NMT_UNIT_INTERN = 0xFFFE,
            IO_NMT_UNIT_ME = 0xFFFF, // old style




            /// <summary>
            /// The data sizes fit a byte (255 and 32), while NMT_MAX_UNITS 4095 is 0xFFF, the
            /// largest number in twelve bits. NMT_MAX_BMT_UNITS is 255.
            /// </summary>
            NMT_MAX_DATASIZE = 255,
            NMT_MAX_DATASIZE_SMALL = 32,
            NMT_MAX_UNITS = 4095,
            NMT_MAX_BMT_UNITS = 255,

            NMT_MAX_PACKET = 3, /* bytes */
            // One more than non response time
            NMT_TIMEOUT = 10, /* bIt times. That is 1ms*Baudrate/1000 */
            /// <summary>
            /// Output types 0 to 7, each once, declared out of order: ALARM_TYPE 1 comes after
            /// SABSUM 3.
            /// </summary>
            OUTPUT_TYPE_NONE = 0,
            OUTPUT_TYPE_TIMED = 2,
            OUTPUT_TYPE_ZONESTATEMASK = 4,
            OUTPUT_TYPE_SABSUM = 3,
            OUTPUT_TYPE_ALARM_TYPE = 1,
            OUTPUT_TYPE_BELL = 5,
            OUTPUT_TYPE_CHIME = 6,
            OUTPUT_TYPE_RESTORE = 7,
            /// <summary>
            /// For the first six ArmState values the zone-state mask is 1 &lt;&lt; state:
            /// ARM_STATE_UNARMED 0 gives 1, ARM_STATE_DELAYED 3 gives 8, and
            /// ARM_STATE_ARMED_WAIT_OFF 5 gives 32. The masks from 64 upward are the further bits
            /// up to 4096.
            /// </summary>
            OUTPUT_MASK_ZONESTATE_UNARMED = 1,
            OUTPUT_MASK_ZONESTATE_WARNING = 2,
            OUTPUT_MASK_ZONESTATE_ARMING_WAIT_ON = 4,
            OUTPUT_MASK_ZONESTATE_DELAYED = 8,
            OUTPUT_MASK_ZONESTATE_ARMED = 16,
            OUTPUT_MASK_ZONESTATE_ARMED_WAIT_OFF = 32,
            OUTPUT_MASK_ZONESTATE_WALKTEST = 64,
            OUTPUT_MASK_ZONESTATE_SERVICE = 128,
            OUTPUT_MASK_ZONESTATE_ARMINGERROR = 256,
            OUTPUT_MASK_ZONESTATE_ARMEDERROR = 512,
            OUTPUT_MASK_ZONESTATE_ANYALARMACTIVE = 1024,
            OUTPUT_MASK_ZONESTATE_ENTRYTIME = 2048,
            OUTPUT_MASK_ZONESTATE_EXITTIME = 4096,
            /// <summary>
            /// Together these single-bit masks use every bit of a 16-bit word exactly once. The
            /// sabotage kinds take bits 0 to 5 (LOW 0, MIDDLE 1, HIGH 2, TAMPER 3, COMERR 4, BELL
            /// 5), OUTPUT_MASK_SABOTAGE takes bit 6, the line and system states take bits 7 to 11
            /// and 13 to 15, and MASKED takes bit 12.
            /// </summary>
            OUTPUT_MASK_SABOTAGE = 64,
            OUTPUT_MASK_BATTERY = 1 << 15,  /* Battery good */
            OUTPUT_MASK_POWER = 1 << 14,              /* 0ff == power failure */

            OUTPUT_MASK_GSMERR = 1 << 8,              /* If GSM- error */
            OUTPUT_MASK_PSTNERR = 1 << 7,              /* If PSTN- error */
            OUTPUT_MASK_LINE = 1 << 9,              /* Line error */
            OUTPUT_MASK_LRMSEND = 1 << 10,              /* Send error */
            OUTPUT_MASK_KEYLOCKED = 1 << 11,              /* Keyboard locked */
            OUTPUT_MASK_FAULT = 1 << 13,              /* Fault */

            OUTPUT_MASK_SAB_BELL = 1 << 5,/* Bit 10  - 'G' Bell sabotage */
            OUTPUT_MASK_SAB_TAMPER = 1 << 3,/* Bit 10  - 'H' Tamper sabotage */
            OUTPUT_MASK_SAB_MIDDLE = 1 << 1,/* Bit 10  - 'I' Middle sabotage */
            OUTPUT_MASK_SAB_HIGH = 1 << 2,/* Bit 10  - 'J' High sabotage */

            OUTPUT_MASK_SAB_COMERR = 1 << 4,/* Communication error */
            OUTPUT_MASK_SAB_MASKED = 1 << 12, /* Bit 10  - 'R' Mask*/
            OUTPUT_MASK_SAB_RESERVED = 0, /* Bit 10  - 'S' Reserved */
            OUTPUT_MASK_SAB_LOW = 1 << 0,/* Bit 10  - 'K' Low sabotage */
            /// <summary>
            /// SAB_ALL and MASK2_SAB_ALL set all sixteen bits. MASK2_SAB_RESERVED 0xFFFC is every
            /// bit except bits 0 and 1, which are exactly the two MASK2 door bits, DOOR_UNCLOSED
            /// and DOOR_BOLTFAULT.
            /// </summary>
            OUTPUT_MASK_SAB_ALL = 0xFFFF,
            OUTPUT_MASK2_SAB_ALL = 0xFFFF,
            OUTPUT_MASK2_SAB_RESERVED = 0xFFFC,
            OUTPUT_MASK2_DOOR_UNCLOSED = 1 << 0,
            OUTPUT_MASK2_DOOR_BOLTFAULT = 1 << 1,

            /// <summary>
            /// Set-normal modes 0 to 3, each a plain code rather than a bit, so FOLLOW_RESTORE 3 is
            /// its own value.
            /// </summary>
            OUTPUT_SETNORMAL_FOLLOW = 0,
            OUTPUT_SETNORMAL_RESTORE = 1,
            OUTPUT_SETNORMAL_SIGN = 2, /* Manover event how removeing must be signaled */
            OUTPUT_SETNORMAL_FOLLOW_RESTORE = 3,
            OUTPUT_ARMED_ANY = 0,
            OUTPUT_ARMED_ON = 1,        /* State must be ON    */
            OUTPUT_ARMED_OFF = 2,         /* State must be OFF */
            /// <summary>
            /// UPS status bits from 1 to 256 that combine, so NOPOWER | BATTERY_LOW is 17. FUSE
            /// (256) needs a ninth bit, so the full set does not fit a byte.
            /// </summary>
            UPS_STATUS_NOPOWER = 1,
            UPS_STATUS_CHARGE_HIGH = 2,
            UPS_STATUS_CHARGE_LOW = 4,
            UPS_STATUS_POWER_LOW = 8,
            UPS_STATUS_BATTERY_LOW = 16,
            UPS_STATUS_BATTERY_OLD = 32,
            UPS_STATUS_TAMPER = 64,
            UPS_STATUS_COMERR = 128,
            UPS_STATUS_FUSE = 256,
            /// <summary>
            /// These pass-type numbers are not the DoorControl FUNC_ numbers: card only is 4 here
            /// and 2 there, pin only is 3 here and 14 there, so a value must be mapped by name, not
            /// cast. Codes 8 to 12 are unused.
            /// </summary>
            PASS_TYPE_NONE = 0,
            PASS_TYPE_DOOR_OPEN = 1,
            PASS_TYPE_DOOR_OPEN_AFTER = 2,
            PASS_TYPE_CARD_ONLY = 4,
            PASS_TYPE_PIN_ONLY = 3,
            PASS_TYPE_CARD_AND_PIN = 6,
            PASS_TYPE_TWOCARD_ONLY = 5,
            PASS_TYPE_TWOCARD_AND_PIN = 7,
            PASS_TYPE_DOOR_ARMING = 13,
            PASS_TYPE_DOOR_ARMED = 14,
            PASS_TYPE_DOOR_BLOCKED = 15,


            ZONE_ALARM_ONOFF_MAN = 0,
            ZONE_ALARM_ONOFF_AUTO = 1,
            ZONE_ALARM_ONOFF_FAST = 2,
            /// <summary>
            /// User languages start at 0x20: LANGUAGE_USERn is 0x20 + (n - 1), so USER32 is 0x3F.
            /// The text bits 0x40 and 0x80 lie above every language code, so they combine with one:
            /// LANGUAGE_TEXT_EXTRA1 | LANGUAGE_SWEDISH is 0x41, and 0x41 &amp; 0x3F gives 1 back.
            /// </summary>
            LANGUAGE_NONE = 0,
            LANGUAGE_SWEDISH = 1,
            LANGUAGE_ENGLISH = 2,
            LANGUAGE_DANISH = 3,
            LANGUAGE_NORWEGIAN = 4,
            LANGUAGE_FINNISH = 5,
            LANGUAGE_USER1 = (0x20 + 0),
            LANGUAGE_USER32 = (0x20 + 31),
            LANGUAGE_TEXT_STANDARD = 0x00,
            LANGUAGE_TEXT_EXTRA1 = 0x40,
            LANGUAGE_TEXT_EXTRA2 = 0x80,

            /// <summary>
            /// The number in each name equals its value, from OUTPUT_TYPENUMBER0 to 27, and the
            /// INPUT_TYPENUMBER names run the same way from 0 to 31. The two lists give different
            /// meanings to the same number: 1 is a bell output but an alarm-B input.
            /// </summary>
            OUTPUT_TYPENUMBER0_NONE = 0,
            OUTPUT_TYPENUMBER1_BELL_OUTDOOR = 1, 
            OUTPUT_TYPENUMBER2_FLASH = 2, 
            OUTPUT_TYPENUMBER3_ALARM_B = 3, 
            OUTPUT_TYPENUMBER4_ALARM_A = 4, 
            OUTPUT_TYPENUMBER5_24HOUR = 5, 
            OUTPUT_TYPENUMBER6_FIRE_B = 6, 
            OUTPUT_TYPENUMBER7_FIRE_A = 7, 
            OUTPUT_TYPENUMBER8_ENTRYTIME = 8, 
            OUTPUT_TYPENUMBER9_EXITTIME = 9, 
            OUTPUT_TYPENUMBER10_ENTRYEXITTIME = 10, 
            OUTPUT_TYPENUMBER11_DURESS = 11, 
            OUTPUT_TYPENUMBER12_PANIC = 12, 
            OUTPUT_TYPENUMBER13_SABALL = 13, 
            OUTPUT_TYPENUMBER14_SYSERR = 14, 
            OUTPUT_TYPENUMBER15_LRMSEND = 15, 
            OUTPUT_TYPENUMBER16_POWER = 16, 
            OUTPUT_TYPENUMBER17_BATTERY = 17,
            OUTPUT_TYPENUMBER18_TIMED = 18,
            OUTPUT_TYPENUMBER19_CHIME = 19,
            OUTPUT_TYPENUMBER20_RESTORE = 20,
            OUTPUT_TYPENUMBER21_RESTORE_MANUAL = 21,
            OUTPUT_TYPENUMBER22_BELL_INDOOR = 22,
            OUTPUT_TYPENUMBER23_WALKTEST = 23,
            OUTPUT_TYPENUMBER24_BELL_FIRE = 24,
            OUTPUT_TYPENUMBER25_KEYLOCKED = 25,
            OUTPUT_TYPENUMBER26_BELL_INDOOR2 = 26,
            OUTPUT_TYPENUMBER27_FAULT = 27,

            INPUT_TYPENUMBER0_NONE = 0,
            INPUT_TYPENUMBER1_ALARM_B = 1,
            INPUT_TYPENUMBER2_ALARM_A = 2,
            INPUT_TYPENUMBER3_24HOUR = 3,
            INPUT_TYPENUMBER4_ENTRYEXIT = 4,
            INPUT_TYPENUMBER5_ENTRY = 5,
            INPUT_TYPENUMBER6_EXIT = 6,
            INPUT_TYPENUMBER7_FIRE_B = 7,
            INPUT_TYPENUMBER8_FIRE_A = 8,
            INPUT_TYPENUMBER9_DURESS_AUDIBLE = 9,
            INPUT_TYPENUMBER10_DURESS_SILENT = 10,
            INPUT_TYPENUMBER11_DURESS_HIDDEN = 11,
            INPUT_TYPENUMBER12_SABALL = 12,
            INPUT_TYPENUMBER13_ALARM_DOORFORCED = 13,
            INPUT_TYPENUMBER14_DOORUNCLOSED = 14,
            INPUT_TYPENUMBER15_SYSERR = 15,
            INPUT_TYPENUMBER16_LINE = 16,
            INPUT_TYPENUMBER17_POWER = 17,
            INPUT_TYPENUMBER18_BATTERY = 18,
            INPUT_TYPENUMBER19_LRMSEND = 19,
            INPUT_TYPENUMBER20_GLASBREAK = 20,
            INPUT_TYPENUMBER21_PANIC = 21,
            INPUT_TYPENUMBER22_SAB_EXT = 22,
            INPUT_TYPENUMBER23_LINE_EXT = 23,
            INPUT_TYPENUMBER24_KEYLOCKED = 24,
            INPUT_TYPENUMBER25_BELL = 25,
            INPUT_TYPENUMBER26_FAULT_VIR = 26,
            INPUT_TYPENUMBER27_FAULT_EXT = 27,
            INPUT_TYPENUMBER28_SAB_MASKED = 28,
            INPUT_TYPENUMBER29_BOLTFAULT = 29,
            INPUT_TYPENUMBER30_COMERR = 30,
            INPUT_TYPENUMBER31_12HOUR = 31,

            /// <summary>
            /// Monday is 1 and Sunday 7. System.DayOfWeek numbers Sunday 0 and Monday 1 to Saturday
            /// 6, so Monday to Saturday cast across unchanged, while DayOfWeek.Sunday (0) must
            /// become DAYOFWEEK_SUNDAY 7.
            /// </summary>
            DAYOFWEEK_MONDAY = 1,
            DAYOFWEEK_TUESDAY = 2,
            DAYOFWEEK_WEDNESDAY = 3,
            DAYOFWEEK_THURSDAY = 4,
            DAYOFWEEK_FRIDAY = 5,
            DAYOFWEEK_SATURDAY = 6,
            DAYOFWEEK_SUNDAY = 7,


            /// <summary>
            /// Single filter bits that combine: ALARMS | SAB is 0x0011. SYSTEM, FAULT and ARMERR
            /// (0x20000 to 0x80000) lie above 16 bits, so a full filter needs a 32-bit value.
            /// </summary>
            NMT_ALARMFILTER_ALARMS = 0x0001,
            NMT_ALARMFILTER_ONOFF = 0x0002,
            NMT_ALARMFILTER_OMIT = 0x0004,
      
            NMT_ALARMFILTER_LINE = 0x0040,
            NMT_ALARMFILTER_SAB = 0x0010,
            NMT_ALARMFILTER_POWER = 0x0020,
            NMT_ALARMFILTER_RECIVER = 0x0080,
            NMT_ALARMFILTER_SYSERR = 0x0100,
            /// <summary>
            /// The six group filters follow NMT_ALARM_SENDGROUP_1 to _6: NMT_ALARMFILTER_GROUPn is
            /// 0x100 &lt;&lt; n, so group 1 is 0x0200 and group 6 is 0x4000.
            /// </summary>
            NMT_ALARMFILTER_GROUP1 = 0x0200,
            NMT_ALARMFILTER_GROUP2 = 0x0400,
            NMT_ALARMFILTER_GROUP3 = 0x0800,
            NMT_ALARMFILTER_GROUP4 = 0x1000,
            NMT_ALARMFILTER_GROUP5 = 0x2000,
            NMT_ALARMFILTER_GROUP6 = 0x4000,
            NMT_ALARMFILTER_TEST = 0x8000,
            NMT_ALARMFILTER_SYSTEM = 0x20000,
            NMT_ALARMFILTER_FAULT = 0x40000,
            NMT_ALARMFILTER_ARMERR = 0x80000,
            _C167E2_POD = 2,
            _C167E3_POD = 4,

            _C167CR_LM = 1,
            _XC167CI_16F40F = 3,
            _XE167X_X = 5,
            _256K_FLASH = 0,
            _1024K_FLASH = 1,
            /// <summary>
            /// MAX (8) is the count of receivers, and ALL (255) lies outside any real receiver
            /// number.
            /// </summary>
            NMT_ALARMRECIVERS_MAX = 8,
            NMT_ALARMRECIVERS_ALL = 255,
            NMT_MASTER_NONE = 0,
            NMT_MASTER_CONNECT_STATUS = 1,
            NMT_MASTER_CONNECT_REQUEST = 2,
            NMT_MASTER_UNKNOWNID_REQUEST = 3,
            NMT_MASTER_UNKNOWNID_ACK = 4,
            /// <summary>
            /// Reader kinds 0 to 6 and the clock at 10. NMT_RES_FLAG_BINARY is the top bit of a
            /// byte, above all of them, so 0x80 | 3 gives 0x83, and 0x83 &amp; 0x7F gives 3 back.
            /// </summary>
            NMT_RES_ID_STANDARD = 0,
            NMT_RES_MAG_READER = 1,
            NMT_RES_DAL_READER = 2,
            NMT_RES_SMART_READER = 3,
            NMT_RES_PROX_READER = 4,
            NMT_RES_MIF_READER = 5,
            NMT_RES_WGD_READER = 6,
            NMT_RES_SYSTEM_CLOCK = 10,
            NMT_RES_FLAG_BINARY = 0x80,
            NMT_MAX_DAYTYPES = 12,
            /// <summary>
            /// Together with OK_GROUPACK at the top of the enum, the protocol errors fill 0 to 31
            /// once each. Besides NMT_ERROR_OK 0, the names OK_RESET 18, OK_GROUPACK 22 and OK_SCAN
            /// 31 also read as success, so a test for equality with NMT_ERROR_OK alone does not
            /// catch them.
            /// </summary>
            NMT_ERROR_MASTERONLY = 17,
            NMT_ERROR_READONLY = 16,
            NMT_ERROR_TIMEOUT = 15,
            NMT_ERROR_PENDING = 13,
            NMT_ERROR_DUPLICATE = 14,
            NMT_ERROR_SYNKCRYPT = 12,
            NMT_ERROR_CONID = 10,



            NMT_ERROR_CRYPTKEY = 11,
            NMT_ERROR_CONNECTED = 30,
            NMT_ERROR_NO_REMOTE = 24,
            NMT_ERROR_NO_SETTINGS = 23,
            NMT_ERROR_MOVE4 = 29,
            NMT_ERROR_MOVE3 = 28,
            NMT_ERROR_MOVE2 = 27,
            NMT_ERROR_MOVE1 = 26,
            NMT_ERROR_LICENS = 25,

            NMT_ERROR_OK_RESET = 18,
            NMT_ERROR_FLASHSIZE = 19,
            NMT_ERROR_FLASHMEM = 20,
            NMT_ERROR_FLASHSTUB = 21,

            NMT_ERROR_OK_SCAN = 31,
            NMT_ERROR_OK = 0,
            NMT_ERROR_ERR = 1,
            NMT_ERROR_MAXUNITS = 2,
            NMT_ERROR_CONFIG = 3,
            NMT_ERROR_NOANSWER = 4,
            NMT_ERROR_BUSY = 5,
            NMT_ERROR_FULL = 6,
            NMT_ERROR_EMPTY = 7,
            NMT_ERROR_NOADRESS = 8,
            NMT_ERROR_NOTSUPPORT = 9,


            /// <summary>
            /// A second block that fills 100 to 132 once each, declared in order except 118 and
            /// 119. No error is named from 32 to 99.
            /// </summary>
            NMT_ERROR_RESET = 100,
            NMT_ERROR_CLOCK = 101,
            NMT_ERROR_STKOF = 102,
            NMT_ERROR_STKUF = 103,
            NMT_ERROR_ILLBUS = 104,
            NMT_ERROR_ILLINA = 105,
            NMT_ERROR_ILLOPA = 106,
            NMT_ERROR_PRTFLT = 107,
            NMT_ERROR_UNDOPC = 108,
            NMT_ERROR_WDT = 109,
            NMT_ERROR_PLLOSC = 110,
            NMT_ERROR_CHKSUM_ROM = 111,
            NMT_ERROR_READ_ERROR = 112,
            NMT_ERROR_TCPIP = 113,
            NMT_ERROR_DHCP_TIMEOUT = 114,
            NMT_ERROR_UDP = 115,
            NMT_ERROR_INT_RAM = 116,
            NMT_ERROR_EXT_RAM = 117,
            NMT_ERROR_MEM_CRITSEC = 119,
            NMT_ERROR_DYNMEM_RESET = 118,
            NMT_ERROR_DYNEV_RESET = 120,
            NMT_ERROR_SENDLOST = 121,
            NMT_ERROR_ALARMEV_FULL = 122,
            NMT_ERROR_NO_SIM = 123,
            NMT_ERROR_SIMPIN = 124,
            NMT_ERROR_CLOCKOSC = 125,
            NMT_ERROR_READ_CONFIG = 126,
            NMT_ERROR_MEMORY_CONFIG = 127,
            NMT_ERROR_MOVE_FULL = 128,
            NMT_ERROR_UNIT_CONFIG = 129,
            NMT_ERROR_ALLPKT_LOST = 130,
            NMT_ERROR_GOODPKT_LOST = 131,
            NMT_ERROR_MMPPKT_LOST = 132,
            /// <summary>
            /// The message kinds from 0x00 to 0x0a all lie below 0x10. TYPEBIT, RES2, RES1 and
            /// CRYPT are the single bits 0x10, 0x20, 0x40 and 0x80, so OR-ing them in leaves the
            /// kind intact: 0x80 | 0x06 is 0x86, and 0x86 &amp; 0x0F gives 0x06 back.
            /// </summary>
            NMT_MSG_TYPEBIT = 0x10,
            NMT_MSG_ZERO = 0x00,
            NMT_MSG_CMD = 0x01,
            NMT_MSG_FTP = 0x02,
            NMT_MSG_DATA = 0x04,
            NMT_MSG_DATA_ZERO = 0x03,
            NMT_MSG_EVENT = 0x06,
            NMT_MSG_EVENT_OLD = 0x07,
            NMT_MSG_EXTERN = 0x08,
            NMT_MSG_MASTER = 0x0a,
            NMT_MSG_RES1 = 0x40,
            NMT_MSG_RES2 = 0x20,
            NMT_MSG_CRYPT = 0x80,
            NMT_MAGIC1 = 0x17,
            NMT_MAGIC2 = 0x03,

            /// <summary>
            /// The data ids are declared out of order: UNIT_IOINPUTEX 38 and UNIT_IOOUTPUTEX 39 sit
            /// among 10 to 13, and BOOK_CATEGORY 36 follows 28.
            /// </summary>
            NMT_DATA_NONE = 0,
            NMT_DATA_CLOCK = 1,

            NMT_DATA_DATES = 2,
            NMT_DATA_CALENDER = 3,
            NMT_DATA_BZON = 4,
            NMT_DATA_TZON = 5,
            NMT_DATA_BGROUP = 6,
            NMT_DATA_FUNCTION = 7,
            NMT_DATA_UNIT_PROP = 8,
            NMT_DATA_UNIT_FUNCTION = 9,
            NMT_DATA_UNIT_IOINPUT = 10,
            NMT_DATA_UNIT_IOOUTPUT = 11,
            NMT_DATA_UNIT_IOCONNECT = 12,
            NMT_DATA_UNIT_IOLOGIC = 13,
            NMT_DATA_UNIT_IOINPUTEX = 38,
            NMT_DATA_UNIT_IOOUTPUTEX = 39,
            NMT_DATA_CLOCK_SYNK = 14,
            NMT_DATA_ZONE_PROP = 15,
            NMT_DATA_ZONE_IOCONNECT = 16,
            NMT_DATA_BGROUP_ZONE = 17,
            NMT_DATA_BGROUP_OBJECT = 18,
            NMT_DATA_CARD_SERIES = 19,
            NMT_DATA_CARD = 20,
            NMT_DATA_PIN = 21,
            NMT_DATA_CARDGROUP = 22,
            NMT_DATA_BOOK_MAIN = 23,
           
            NMT_DATA_BOOK_SCHEDULE = 24,
            NMT_DATA_BOOK_OBJTYPE = 25,
            NMT_DATA_BOOK_OBJECT = 26,
            NMT_DATA_BOOK_IOCONNECT = 27,
            NMT_DATA_BOOK_AREA = 28,
            NMT_DATA_BOOK_CATEGORY = 36,
            NMT_DATA_CARDTYPES = 30,
            NMT_DATA_DAYTYPES = 31,
            NMT_DATA_EVENTCONF = 32,
           
            NMT_DATA_SYS_SETTINGS = 33,
            NMT_DATA_UNIT_EXTPROP = 34,
            NMT_DATA_UNIT_INFOTEXT = 35,
            NMT_DATA_INFOTEXT = 37,
            NMT_DATA_ZONE_PROP_EX = 40,
            NMT_DATA_ZONE_LOCAL_PROP = 41,
            NMT_DATA_MEASURE_PROP = 46,

            NMT_TIME16_MAX_BYTES = 74,
            NMT_TIME32_MAX_BYTES = 122,
            NMT_MAX_DNS_NAME = 64,
            NMT_MAX_MASTER_IPDNS = 3, /* The maximum amount of IP-Dns caches that can be stored */
            NMT_MEASURING_SRVTYPE_NONE = 0,
            NMT_MEASURING_SRVTYPE_INFOMETRIC = 1,
            NMT_MEASURING_DATAMAX_CUSTOMER_ID = 32,
            NMT_MEASURING_DATAMAX_CUSTOMER_KEY = 32,

            /// <summary>
            /// At 300 this is the only value in its neighbourhood above 255, so it does not fit a
            /// byte.
            /// </summary>
            CONTACTID_UNDEFINED = 300,

            GSM_CON_UNKNOWN = 0,
            GSM_CON_S_HR = 1,
            GSM_CON_S_FR = 2,
            GSM_CON_S_EFR = 3,
            GSM_CON_A_HR = 4,
            GSM_CON_A_FR = 5,

            DIO_2XX_ANA_DIGITAL_LOW = 37,
            DIO_2XX_ANA_DIGITAL_HIGH = 74,
            DIO_1XX_ANA_DIGITAL_LOW = 47,
            DIO_1XX_ANA_DIGITAL_HIGH = 95,

            CMIS_NONE = 0x00,
            CMIS_DRY_MACHINE = 39,
            CMIS_WASH_MACHINE = 38,
            CMIS_MASTER_CBT = 41,
            CMIS_WASH_MACHINE_GEN6 = 43,
            CMIS_DRY_CABINET = 44,
            CMIS_COMPASS_PRO = 46,
            CMIS_PRO_TYPE_SMIDENTIFICATION = 0x00,   /* SM-identification                */
            CMIS_PRO_TYPE_MESSAGE_STATUS = 0x10,   /* Message status                   */
            CMIS_PRO_TYPE_MACHINE_STATUS1 = 0x11,   /* Machine status 1                 */
            CMIS_PRO_TYPE_MACHINE_STATUS2 = 0x12,   /* Machine status 2                 */
            CMIS_PRO_TYPE_MACHINE_STATUS3 = 0x13,   /* Machine status 3                 */
            CMIS_PRO_TYPE_MACHINE_STATUS4 = 0x14,   /* Machine status 4                 */
            CMIS_PRO_TYPE_SET_RTC_TIME = 0x15,   /* CAN     SetRTCTime               */
            CMIS_PRO_TYPE_GET_INFORMATION = 0x16,   /* GetInformation                   */
            CMIS_PRO_TYPE_GET_MODE = 0x71,   /* GetMode                          */
            CMIS_PRO_TYPE_UNKNOWN_CMD = 0x64,   /* The command is not known         */
            CMIS_PRO_TYPE_ACK = 0x65,   /* Acknowledge                      */
            CMIS_PRO_TYPE_NACK = 0x66,   /* Not acknowledged                 */

            CMIS_G56_TYPE_STATUS = 0x01,
            CMIS_G56_TYPE_REPEAT = 0x02,    /* Okommandes status */
            CMIS_G56_TYPE_INFORMATION = 0x03,    /* Informationsmeddelande */
            CMIS_G56_TYPE_PROMDATA = 0x04,    /* Promdatatransfer */

            /// <summary>
            /// Masking with CMIS_MASTER_MASK keeps the top two bits of a byte. 0x85 &amp; 0xC0
            /// gives 0x80 (START), and 0xC3 &amp; 0xC0 gives 0xC0, which is END and the mask
            /// itself. GENERAL 0x01 has neither bit set.
            /// </summary>
            CMIS_MASTER_GENERAL = 0x01,  /* vanlig kommunikation */
            CMIS_MASTER_MASK = 0xC0,
            CMIS_MASTER_START = 0x80,
            CMIS_MASTER_END = 0xC0,

            /// <summary>
            /// Addresses 1 to 127 fit seven bits. CMIS_VIRTUAL 255 lies outside that range, as does
            /// 0.
            /// </summary>
            CMIS_MIN_ADRESS = 1,
            CMIS_MAX_ADRESS = 127,
            CMIS_VIRTUAL = 255,

            LTP_TB_NONE = 0,  /* Ingen parameter */
            LTP_TB_PSTN = 1,
            LTP_TB_GSM = 2,  /* Inbyggd GSM-TB */
            LTP_TB_SERIAL = 3,  /* Seriellt gränssnitt */

            LTP_BLI = 1,  /* Korttidsminne */
            LTP_LI = 2,  /* Långtidsminne */
            LTP_BLINST = 3,
            LTP_ST = 16,  /* Stoppad */

            LTP_TPE = 17,
            LTP_TS = 18,
            LTP_TR = 19,
            LTP_TSP = 20,

            LTP_TBINST = 32,
            LTP_TBD = 33,
            LTP_TBET = 34,
            LTP_TBOK = 35,
            LTP_TBA = 36,
            LTP_TBAK = 37,
            LTP_TBAM = 38,
            LTP_TBKN = 39,
            LTP_TBAA = 40,
            LTP_TBAP = 41,
            LTP_TBAI = 42,

            LTP_FK_NONE = 0,
            LTP_FK_TBEI = 1,
            LTP_FK_TBU = 2,
            LTP_FK_TBET = 3,
            LTP_FK_LS = 10,
            LTP_FK_PE = 11,
            LTP_FK_IS = 12,
            LTP_FK_IH = 13,
            LTP_FK_MU = 14,
            LTP_FK_SIMPIN = 20,
            LTP_FK_SIM = 21,
            LTP_FK_NET = 22,

            LTP_INFO_CDC = 1,
            LTP_INFO_SCNT = 2,
            LTP_INFO_FCNT = 3,

            LTP_TT_NONE = 0,
            LTP_TT_SIA3 = 1,
            LTP_TT_CONTACTID = 2,
            LTP_TT_IPXML = 3,
            LTP_TT_DTMF = 4,
            LTP_TT_VOICE = 5,
            LTP_TT_SMS = 6,
            LTP_TT_SNMP = 7,
            LTP_TT_DEBUG = 8,

            LTP_GPRS_OPEN = 50,
            LTP_GPRS_CLOSE = 51,
            LTP_GPRS_HOST = 52,
            LTP_GPRS_IP = 53,

            LTP_INST_ANVTB = 1,
            LTP_INST_110BAUD = 2,
            LTP_INST_SSF = 3,
            LTP_INST_CSQ_LN = 4,
            LTP_INST_PIN = 5,
            LTP_INST_SCA = 6,
            LTP_INST_SMSLEV = 7,
            LTP_INST_LKI = 8,

            LTP_SPI_PORT1_FLASH = 90,

            /// <summary>
            /// Six single bits, so any set of move-zone sum conditions fits six bits, 63 at most:
            /// ZERO | LEVEL_HIGH is 9.
            /// </summary>
            MOVE_USERSUM_MASK_ZERO = 1,
            MOVE_USERSUM_MASK_NOTZERO = 2,
            MOVE_USERSUM_MASK_LEVEL_LOW = 4,
            MOVE_USERSUM_MASK_LEVEL_HIGH = 8,
            MOVE_USERSUM_MASK_MAXSTAY_OFF = 16,
            MOVE_USERSUM_MASK_MAXSTAY_ON = 32,

            MOVE_ZONE_MAX_PARENT = 64,
            MOVE_ZONE_MAX_DEPTH = 8,

            /// <summary>
            /// The named virtual IOs fill 239 to 255 with one name each, 17 values from USERSUM1 to
            /// DURESS. MIN and MAX bound that run, and ALARMEX_FIRST_IO_VIRTUAL 128 lies below it.
            /// </summary>
            ALARMEX_ADRTYPE_NONE = 0,
            ALARMEX_ADRTYPE_INPUT = 1,
            ALARMEX_ADRTYPE_OUTPUT = 2,
            ALARMEX_FIRST_IO_VIRTUAL = 128,
            ALARMEX_MIN_IO_VIRTUAL = 239,
            ALARMEX_MAX_IO_VIRTUAL = 255,
            ALARMEX_IO_VIR_USERSUM1 = 239,
            ALARMEX_IO_VIR_USERSUM2 = 240,
            ALARMEX_IO_VIR_USERSUM3 = 241,
            ALARMEX_IO_VIR_USERSUM4 = 242,
            ALARMEX_IO_VIR_BOLTFAULT = 243,
            ALARMEX_IO_VIR_KEYLOCKED = 244,
            ALARMEX_IO_VIR_GSMERR = 245,
            ALARMEX_IO_VIR_PSTNERR = 246,
            ALARMEX_IO_VIR_SYSERR = 247,
            ALARMEX_IO_VIR_COMERR = 248,
            ALARMEX_IO_VIR_LRMSEND = 249,
            ALARMEX_IO_VIR_BATTERY = 250,
            ALARMEX_IO_VIR_POWER = 251,
            ALARMEX_IO_VIR_TAMPER = 252,
            ALARMEX_IO_VIR_UNCLOSED = 253,
            ALARMEX_IO_VIR_FORCED = 254,
            ALARMEX_IO_VIR_DURESS = 255,

            /// <summary>
            /// Card types 0 to 7. The BOOKEX_ limits (20 zones, 48 passes) are larger than the
            /// BOOK_ ones (6 zones, 36 passes).
            /// </summary>
            BOOK_CARDTYPE_NORMAL = 0,
            BOOK_CARDTYPE_SERVICE = 1,
            BOOK_CARDTYPE_HELPCARE = 2,
            BOOK_CARDTYPE_USER1 = 3,
            BOOK_CARDTYPE_USER2 = 4,
            BOOK_CARDTYPE_USER3 = 5,
            BOOK_CARDTYPE_USER4 = 6,
            BOOK_CARDTYPE_USER5 = 7,
            BOOK_MAX_BOOKZONES = 6,
            BOOK_MAX_CATEGORIES = 6,
            BOOK_MAX_OBJECTS = 32,
            BOOK_MAX_OBJECTTYPES = 3,
            BOOK_MAX_PASSES = 36,
            BOOK_MAX_TERMBOOKINGS = 255,
            BOOK_MAX_TERMINFOTEXT = 20,
            /// <summary>
            /// The BOOK_ and INFO_ palettes both have slots 0 to 15 and share the meaning of most
            /// named slots: 0 text, 2 used, 3 free, 6 question, 9 border, 10 background, 11 user
            /// info, 12 access ok, 15 selected.
            /// </summary>
            BOOK_PALETTE0_TEXT = 0,
            BOOK_PALETTE1 = 1,
            BOOK_PALETTE2_USED = 2,
            BOOK_PALETTE3_FREE = 3,
            BOOK_PALETTE4 = 4,
            BOOK_PALETTE5 = 5,
            BOOK_PALETTE6_QUESTION = 6,
            BOOK_PALETTE7 = 7,
            BOOK_PALETTE8 = 8,
            BOOK_PALETTE9_BORDER = 9,
            BOOK_PALETTE10_BACKGROUND = 10,
            BOOK_PALETTE11_USERINFO = 11,
            BOOK_PALETTE12_ACCESSOK = 12,
            BOOK_PALETTE13 = 13,
            BOOK_PALETTE14 = 14,
            BOOK_PALETTE15_SELECTED = 15,
            /// <summary>
            /// Pass flags from bit 2 (4) to bit 7 (128) that combine, so MULTI | DIRECT is 20. Bits
            /// 0 and 1 are not named.
            /// </summary>
            BOOKAREA_PASS_MULTI = 4,
            BOOKAREA_PASS_NOAUTOOFF = 8,
            BOOKAREA_PASS_DIRECT = 16,
            BOOKAREA_PASS_FINISHED = 32,
            BOOKAREA_PASS_USED = 64,
            BOOKAREA_PASS_STARTED = 128,
            BOOKEX_MAX_BOOKZONES = 20,
            BOOKEX_MAX_PASSES = 48,

            /// <summary>
            /// START_END_DATE 4 is the sum of START_DATE 2 and END_DATE 2.
            /// </summary>
            CARD_LENGTH_USERID = 4,
            CARD_LENGTH_TELEID = 9,
            CARD_LENGTH_TELESHORTID = 3,
            CARD_LENGTH_USERLONGID_BAS = 5,
            CARD_LENGTH_USERLONGID_MAX = 17,
            CARD_LENGTH_PIN = 3,
            CARD_LENGTH_START_DATE = 2,
            CARD_LENGTH_END_DATE = 2,
            CARD_LENGTH_START_END_DATE = 4,
            CARD_LENGTH_PASSES_LEFT = 3,
            CARD_LENGTH_MOVEZONE = 10,
            CARD_LENGTH_ACCESS_GROUP = 2,
            CARD_LENGTH_TIME_BOOKING = 6,
            CARD_LENGTH_NEW_FLAGS_1 = 1,
            CARD_LENGTH_ALARM_FLAGS = 1,
            CARD_LENGTH_NEW_FLAGS_2 = 1,
            CARD_LENGTH_TIME_CODE = 2,
            CARD_LENGTH_USER_TEXTID = 30,
            CARD_LENGTH_CARDGROUP = 3,
            CARD_MAX_CARDID_COUNT = 15,
            CARD_MAX_FIELDS = 32,
            CARD_MAX_TYPES = 16,
            CARD_MOVE_STATUS_CARDLINKED = 1,
            CARD_MOVE_STATUS_DEFINED = 2,
            CARD_MOVE_STATUS_ENTERFIRST = 4,
            CARD_MOVE_STATUS_MAXSTAY = 8,
            CARD_MOVE_STATUS_IGNORECOUNTERS = 16,
            CARD_TYPE_NONE = 0,
            CARD_TYPE_USERID = 1,
            CARD_TYPE_TELEID = 2,
            CARD_TYPE_TELESHORTID = 3,
            CARD_TYPE_USERLONGID = 4,
            CARD_TYPE_PIN = 30,
            CARD_TYPE_START_DATE = 60,
            CARD_TYPE_END_DATE = 61,
            CARD_TYPE_START_END_DATE = 62,
            CARD_TYPE_PASSES_LEFT = 63,
            /// <summary>
            /// The eight move-zone types are consecutive: CARD_TYPE_MOVEZONEn is 64 + n, so
            /// MOVEZONE5 is 69.
            /// </summary>
            CARD_TYPE_MOVEZONE0 = 64,
            CARD_TYPE_MOVEZONE1 = 65,
            CARD_TYPE_MOVEZONE2 = 66,
            CARD_TYPE_MOVEZONE3 = 67,
            CARD_TYPE_MOVEZONE4 = 68,
            CARD_TYPE_MOVEZONE5 = 69,
            CARD_TYPE_MOVEZONE6 = 70,
            CARD_TYPE_MOVEZONE7 = 71,
            CARD_TYPE_ACCESS_GROUP = 90,
            CARD_TYPE_TIME_BOOKING = 91,
            CARD_TYPE_NEW_FLAGS_1 = 120,
            CARD_TYPE_ALARM_FLAGS = 121,
            CARD_TYPE_NEW_FLAGS_2 = 122,
            CARD_TYPE_TIME_CODE = 123,
            CARD_TYPE_USER_TEXTID = 140,
            CARD_TYPE_CARDGROUP = 141,
            /// <summary>
            /// Bit 30 of a 32-bit id. Clearing it with &amp; 0x3FFFFFFF turns 0x40000123 into
            /// 0x123. The USERLONGID_ flags 1, 2 and 4 are a separate small bit set.
            /// </summary>
            CARD_USERID_STOPPED = 0x40000000,
            CARD_USERLONGID_STOPPED = 1,
            CARD_USERLONGID_PIN_ONLY = 2,
            CARD_USERLONGID_EXTENDED = 4,
            CARDGROUP_MAX_TYPES = 1,

            INFO_ADM_OBJ_ACTIVATETIME = 5,
            INFO_PALETTE0_TEXT = 0,
            INFO_PALETTE1_ERROR = 1,
            INFO_PALETTE2_USED = 2,
            INFO_PALETTE3_FREE = 3,
            INFO_PALETTE4_LINESTAT = 4,
            INFO_PALETTE5_LINEMEAN = 5,
            INFO_PALETTE6_QUESTION = 6,
            INFO_PALETTE7 = 7,
            INFO_PALETTE8_BUTTON = 8,
            INFO_PALETTE9_BORDER = 9,
            INFO_PALETTE10_BACKGROUND = 10,
            INFO_PALETTE11_USERINFO = 11,
            INFO_PALETTE12_ACCESSOK = 12,
            INFO_PALETTE13_VALUE_POINT = 13,
            INFO_PALETTE14_VALUE_BLOCK = 14,
            INFO_PALETTE15_SELECTED = 15,

            /// <summary>
            /// The entry and exit types both use 0 for none and 1 for follow. The exit list goes on
            /// to 4, the entry list only to 3.
            /// </summary>
            INPUTEX_ALARMZONES_MAX = 8,
            INPUTEX_ENTRYTIMETYPE_NONE = 0,
            INPUTEX_ENTRYTIMETYPE_FOLLOW = 1,
            INPUTEX_ENTRYTIMETYPE_START1 = 2,
            INPUTEX_ENTRYTIMETYPE_START2 = 3,
            INPUTEX_EXITTIMETYPE_NONE = 0,
            INPUTEX_EXITTIMETYPE_FOLLOW = 1,
            INPUTEX_EXITTIMETYPE_RESTART = 2,
            INPUTEX_EXITTIMETYPE_END_NORMAL = 3,
            INPUTEX_EXITTIMETYPE_END_ACTIVE = 4,
            INPUTEX_NAME_MAX = 30,

            LRMSEND_CTRL_ZONEDELAY_SEND = 1,
            LRMSEND_CTRL_ZONEDELAY_NOSEND = 2,
            LRMSEND_CTRL_GET_RECIVERS = 3,
            LRMSEND_CTRL_START_TESTSEND = 4,

            /// <summary>
            /// The manover type numbers in this and later enums do not collide. NmtType uses 1 to 6
            /// and 11, AlarmSectionControl 7 to 10, and DoorManoverControl 12, 14 and 16 to 23.
            /// DoorManoverControl repeats 1 to 3 with the same lock, unlock and timecode meanings.
            /// </summary>
            MANOVER_MOVE_NONE = 0,
            MANOVER_MOVE_SET_ZERO = 1,
            MANOVER_MOVE_SET_USER_ZERO = 2,
            MANOVER_MOVE_SET_COUNTERS = 3,
            MANOVER_MOVE_STOP_COUNTERS = 4,
            MANOVER_MOVE_STOP_ANTIPASSBACK = 5,
            MANOVER_TYPE_NONE = 0,
            MANOVER_TYPE_DORRLOCK = 1,
            MANOVER_TYPE_DORRUNLOCK = 2,
            MANOVER_TYPE_TIMECODE = 3,
            MANOVER_TYPE_ALARM = 4,
            MANOVER_TYPE_DAYNIGHT = 5,
            MANOVER_TYPE_ALARM_EXT = 6,
            MANOVER_TYPE_MOVE = 11,

            /// <summary>
            /// Access rights 0 to 27, each number used once, declared in numeric order except
            /// RESTORE_BELL 7.
            /// </summary>
            MAP_ACCESS_LOGIN_RESTORE_ZONE = 0,
            MAP_ACCESS_LOGIN_RESTORE_OUTPUT = 1,
            MAP_ACCESS_LOGIN_ZONE_OFF = 2,
            MAP_ACCESS_LOGIN_SHOW_ALARMS = 3,
            MAP_ACCESS_LOGIN_SHOW_ZONE_ERRORS = 4,
            MAP_ACCESS_ZONE_OFF = 5,
            MAP_ACCESS_ZONE_ON = 6,
            MAP_ACCESS_LOGIN_RESTORE_BELL = 7,
            MAP_ACCESS_OMIT_RETURN = 8,
            MAP_ACCESS_OMIT_ZONEON = 9,
            MAP_ACCESS_OMIT_INFINITE = 10,
            MAP_ACCESS_ZONEON_ERRORS = 11,
            MAP_ACCESS_RESTORE_ZONE = 12,
            MAP_ACCESS_RESTORE_OUTPUT = 13,
            MAP_ACCESS_RESTORE_BELL_ZONE = 14,
            MAP_ACCESS_RESTORE_INPUT_INPUT = 15,
            MAP_ACCESS_SHOW_ALARMS = 16,
            MAP_ACCESS_SHOW_EVENTS = 17,
            MAP_ACCESS_ZONE_WALKTEST = 18,
            MAP_ACCESS_ZONE_SERVICE = 19,
            MAP_ACCESS_SYSTEM_PROGLOCK = 20,
            MAP_ACCESS_PICTURES = 21,
            MAP_ACCESS_SHOW_SYSINFO = 22,
            MAP_ACCESS_SYSTEM_SERVICE = 23,
            MAP_ACCESS_INPUT_LOW_ONLY = 24,
            MAP_ACCESS_TECHNICAL = 25,
            MAP_ACCESS_ZONE_ON_TEST = 26,
            MAP_ACCESS_SHOW_ZONE_EASY_FIRST = 27,
            /// <summary>
            /// MAP_PALETTE_SIZE and MAP_PALETTEEX_SIZE are 8, matching slots 0 to 7 in each list.
            /// The extended slots 0 to 6 use the same numbers and names as TIM_PALETTE0 to 6.
            /// </summary>
            MAP_MAX_TERMINFOTEXT = 20,
            MAP_PALETTE_SIZE = 8,
            MAP_PALETTE0_BACKGROUND = 0,
            MAP_PALETTE1_TEXT = 1,
            MAP_PALETTE2_TEXT_SHADOW = 2,
            MAP_PALETTE3_ARROW_LR = 3,
            MAP_PALETTE4_ARROW_UD = 4,
            MAP_PALETTE5_FKEYS = 5,
            MAP_PALETTE6_ERROR = 6,
            MAP_PALETTE7_RESERVED = 7,
            MAP_PALETTEEX_SIZE = 8,
            MAP_PALETTEEX0_ZONE_OFF = 0,
            MAP_PALETTEEX1_ZONE_WAIT_ON = 1,
            MAP_PALETTEEX2_ZONE_ON = 2,
            MAP_PALETTEEX3_ZONE_ARMERR = 3,
            MAP_PALETTEEX4_ZONE_ALARM = 4,
            MAP_PALETTEEX5_INPUT_ALARM = 5,
            MAP_PALETTEEX6_INPUT_ARMERR = 6,
            MAP_PALETTEEX7_RESERVED = 7,

            STATUSEVENT_MAX_UNIT_COUNT = 24,

            /// <summary>
            /// TIM_PALETTE_SIZE 20 matches slots 0 to 19; slots 8 to 19 are named UNUSED.
            /// </summary>
            TIM_MAX_TERMINFOTEXT = 2,
            TIM_PALETTE_SIZE = 20,
            TIM_PALETTE0_ZONE_OFF = 0,
            TIM_PALETTE1_ZONE_WAIT_ON = 1,
            TIM_PALETTE2_ZONE_ON = 2,
            TIM_PALETTE3_ZONE_ARMERR = 3,
            TIM_PALETTE4_ZONE_ALARM = 4,
            TIM_PALETTE5_INPUT_ALARM = 5,
            TIM_PALETTE6_INPUT_ARMERR = 6,
            TIM_PALETTE7_INPUT_ACTIVE = 7,
            TIM_PALETTE8_UNUSED = 8,
            TIM_PALETTE9_UNUSED = 9,
            TIM_PALETTE10_UNUSED = 10,
            TIM_PALETTE11_UNUSED = 11,
            TIM_PALETTE12_UNUSED = 12,
            TIM_PALETTE13_UNUSED = 13,
            TIM_PALETTE14_UNUSED = 14,
            TIM_PALETTE15_UNUSED = 15,
            TIM_PALETTE16_UNUSED = 16,
            TIM_PALETTE17_UNUSED = 17,
            TIM_PALETTE18_UNUSED = 18,
            TIM_PALETTE19_UNUSED = 19,

            /// <summary>
            /// ZONE_TYPE_ codes run 0 to 3. ZONEEX_NAME_MAX 30 matches INPUTEX_NAME_MAX and
            /// CARD_LENGTH_USER_TEXTID.
            /// </summary>
            ZONE_ALARM_OPTION_NONE = 0,
            ZONE_ALARM_OPTION_TEST = 1,
            ZONE_MAX_ZONES = 255,
            ZONE_TYPE_NONE = 0,
            ZONE_TYPE_ALARM = 1,
            ZONE_TYPE_MOVE = 2,
            ZONE_TYPE_BOOK = 3,
            ZONEEX_NAME_MAX = 30
        } /* NmtType */
        #endregion

        #region Door and emergencies
        /// <summary>
        /// The FUNC_ modes all lie below 128 and the DOOR_CONTROL_ commands from 128 to 133, so bit
        /// 0x80 tells the two kinds apart: 130 &amp; 0x80 is set, 6 &amp; 0x80 is not. The later
        /// names add no values, so a switch can use FUNC_DOOR_CLOSED or BLOCK but not both.
        /// default(DoorControl) is 0, FUNC_NONE or RESET.
        /// </summary>
        public enum DoorControl
        {
            FUNC_NONE = 0,
            FUNC_DOOR_OPEN = 1,
            FUNC_CARD_ONLY = 2,
            FUNC_DOOR_CLOSED = 3,
            FUNC_CARD_AND_CODE = 6,
            FUNC_PIN_ONLY = 14,
            DOOR_CONTROL_BUTTON1 = 128,
            DOOR_CONTROL_BUTTON2 = 129,
            DOOR_CONTROL_UNLOCK = 130,
            DOOR_CONTROL_LOCK = 131,
            DOOR_CONTROL_TIMECODE = 132,
            DOOR_CONTROL_USER_OK_IN = 133,

            // Names under which the drawing items (DaldaLia.M5.DrawingEditorModule) send these codes. Inferred from the names: the timed
            // door modes are the FUNC_* codes, the momentary commands the control codes; reset returns the door
            // to no function, lock as code locks it. They are not checked against a controller.
            RESET = FUNC_NONE,
            BLOCK = FUNC_DOOR_CLOSED,
            OPEN1 = DOOR_CONTROL_BUTTON1,
            OPEN2 = DOOR_CONTROL_BUTTON2,
            LOCKASCODE = DOOR_CONTROL_LOCK,
            CARDANDPIN = FUNC_CARD_AND_CODE,
            CARDONLY = FUNC_CARD_ONLY,
            PINONLY = FUNC_PIN_ONLY,
            UNLOCK = DOOR_CONTROL_UNLOCK,
            UNLOCKASTIMECODE = DOOR_CONTROL_TIMECODE
        }

        /// <summary>
        /// The FUNC_ codes here run 18 to 23 in an order unrelated to the DoorControl FUNC_
        /// numbers. Card only is 21 here but 2 there, so converting between the two needs a
        /// name-by-name mapping. The value 0 has no name in this enum.
        /// </summary>
        public enum DoorManoverControl
        {
            MANOVER_TYPE_DOORLOCK = 1,
            MANOVER_TYPE_DOORUNLOCK = 2,
            MANOVER_TYPE_TIMECODE = 3,
            MANOVER_TYPE_TIMECODE_REMOVE = 12,
            MANOVER_TYPE_DOOR_RESTORE = 14,
            MANOVER_TYPE_BUTTON1 = 16,
            MANOVER_TYPE_BUTTON2 = 17,
            MANOVER_TYPE_FUNC_NONE = 18,
            MANOVER_TYPE_FUNC_DOOR_OPEN = 19,
            MANOVER_TYPE_FUNC_PIN_ONLY = 20,
            MANOVER_TYPE_FUNC_CARD_ONLY = 21,
            MANOVER_TYPE_FUNC_CARD_AND_CODE = 22,
            MANOVER_TYPE_FUNC_DOOR_CLOSED = 23,

            // Names under which the rTouch 5.0 converter (DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter) writes these codes into a door's cmd attribute.
            // The values are inferred from the names: the timed door states are the FUNC_* codes, the momentary
            // commands the door codes above. They are not checked against a panel.
            UNLOCK = MANOVER_TYPE_TIMECODE,
            CARD_AND_CODE_REQUIRED_WITH_LONG_OPERATIONTIME = MANOVER_TYPE_BUTTON1,
            CARD_AND_CODE_REQUIRED_WITH_DOUBLE_OPERATIONTIME = MANOVER_TYPE_BUTTON2,
            LOCKED_BY_CARD_OR_CODE = MANOVER_TYPE_DOORLOCK,
            UNLOCKED_BY_CARD_OR_CODE = MANOVER_TYPE_DOOR_RESTORE,
            UNLOCKED = MANOVER_TYPE_FUNC_DOOR_OPEN,
            UNLOCKED_BY_ONLY_CARD = MANOVER_TYPE_FUNC_CARD_ONLY,
            UNLOCKED_BY_ONLY_PINCODE = MANOVER_TYPE_FUNC_PIN_ONLY,
            UNLOCKED_BY_CARD_AND_PIN = MANOVER_TYPE_FUNC_CARD_AND_CODE,
            FORCED_LOCKED = MANOVER_TYPE_FUNC_DOOR_CLOSED,
            PINCODE_MODE = MANOVER_TYPE_FUNC_NONE
        }

        /// <summary>
        /// No value here repeats a DoorControl FUNC_ value (0, 1, 2, 3, 6, 14), so the two enums
        /// name disjoint numbers; with them, 0 to 28 are covered except 19.
        /// </summary>
        public enum Function
        {
            FUNC_REGISTRATE_DOOR_BUTTON = 9,
            FUNC_DOOR_BUTTON_DEACTIVATED = 8,
            FUNC_AUTO_ALARM_ON = 7,
            FUNC_AUTO_ALARM_OFF = 10,
            FUNC_ALWAYS_OUT_CARD = 11,
            FUNC_ALL_CARD_ALARM_ON = 12,
            FUNC_NULL_OPEN_ACTIVATED = 13,
            FUNC_DOOR_OPEN_AFTER = 15,
            FUNC_TELE_NIGHT = 16,
            FUNC_SOFTANTIPASSBACK = 17,
            FUNC_ONEDOORGROUP_OFF = 18,
            FUNC_TWOCARD_CARD_AND_CODE = 20,
            FUNC_TWOCARD_CARD_ONLY = 21,
            FUNC_KEYB_LED_SENSITIVE = 22,
            FUNC_KEYB_LED_ON = 23,
            FUNC_KEYB_LED_OFF = 24,
            FUNC_DOOR_DAYNIGHT = 25,
            FUNC_DOOR_DAYNIGHT_OPEN_AFTER = 26,
            FUNC_NO_REG_TYPE_A = 4,
            FUNC_NO_REG_TYPE_B = 5,
            FUNC_DOOR_BUTTON2_DEACTIVATED = 27,
            FUNC_TIME_CHANNEL1_ACTIVE = 28
        }
        #endregion

        #region Alarms
        /// <summary>
        /// Types 0 to 35 are each used once. Event types follow from 50 and 56 to 63, user types
        /// from 64 to 127, and 244 to 255 are used once each. default(AlarmType) is 0,
        /// ALARM_TYPE_NORMAL, not ALARM_TYPE_NONE, which is 251.
        /// </summary>
        public enum AlarmType
        {
            ALARM_TYPE_NORMAL = 0,
            ALARM_TYPE_ALARM_B = 1,
            ALARM_TYPE_ALARM_A = 2,
            ALARM_TYPE_FIRE_B = 3,
            ALARM_TYPE_FIRE_A = 4,
            ALARM_TYPE_DURESS = 5,
            ALARM_TYPE_PANIC = 6,
            ALARM_TYPE_SAB_LOW = 7,
            ALARM_TYPE_SAB_MIDDLE = 8,
            ALARM_TYPE_SAB_HIGH = 9,
            ALARM_TYPE_TAMPER = 10,
            ALARM_TYPE_COMERR = 11,
            ALARM_TYPE_SYSERR = 12,
            ALARM_TYPE_LRMSEND = 13,
            ALARM_TYPE_GSMERR = 15,
            ALARM_TYPE_PSTNERR = 14,
            ALARM_TYPE_BATTERY = 17,
            ALARM_TYPE_POWER = 16,
            ALARM_TYPE_DOOR_FORCED = 18,
            ALARM_TYPE_DOOR_UNCLOSED = 19,
            ALARM_TYPE_FIREERR = 20,
            ALARM_TYPE_MEDICAL = 21,
            ALARM_TYPE_GAS = 22,
            ALARM_TYPE_HEAT = 23,
            ALARM_TYPE_WATER = 24,
            ALARM_TYPE_EMERGENCY = 25,
            ALARM_TYPE_SPRINKLER = 26,
            ALARM_TYPE_FREEZE = 27,
            ALARM_TYPE_BELL = 28,
            ALARM_TYPE_UNTYPED = 29,
            ALARM_TYPE_SABOTAGE = 30,
            ALARM_TYPE_LINE = 31,
            ALARM_TYPE_KEYLOCKED = 32,
            ALARM_TYPE_SAB_MASKED = 33,
            ALARM_TYPE_FAULT = 34,
            ALARM_TYPE_DOOR_BOLTFAULT = 35,
            ALARM_TYPE_EVENT_FIRST = 50,
            ALARM_TYPE_EXIT_RESTART = 245,
            ALARM_TYPE_EXIT_END = 246,
            ALARM_TYPE_CHIME_CHANGE = 244,
            ALARM_TYPE_OK_ENTRY2 = 253,
            ALARM_TYPE_OK_ENTRY1 = 252,
            ALARM_TYPE_DOUBLEKNOCK = 254,

            ALARM_TYPE_EVENT_ZONE_ARMERR = 56,
            ALARM_TYPE_EVENT_ZONE_ONERR = 57,
            ALARM_TYPE_EVENT_ZONE_AUTOONOFF = 58,
            ALARM_TYPE_EVENT_TEST_AUTO = 59,
            ALARM_TYPE_EVENT_TEST_MAN = 60,
            ALARM_TYPE_EVENT_DATETIME = 61,
            ALARM_TYPE_EVENT_OMIT_ONOFF = 62,
            ALARM_TYPE_USER1 = 64,
            ALARM_TYPE_EVENT_ZONE_ONOFF = 63,
            ALARM_TYPE_USER_MAX = 127,
            ALARM_TYPE_ACTIVE = 255,
            ALARM_TYPE_AUTOTYPE = 250,
            ALARM_TYPE_RESTORE_AUTO = 248,
            ALARM_TYPE_RESTORE_MANUAL = 249,
            ALARM_TYPE_OUTPUT_RESTORE = 247,
            ALARM_TYPE_NONE = 251

        }

        /// <summary>
        /// The states 0 to 8 are each used once. Every one except RA_STATE_ON 6 also has a second
        /// name below, so a switch may use only one name per value. default(AlarmState) is 0.
        /// </summary>
        public enum AlarmState
        {
            RA_ALARM_OFF_UNDEFINED  =   0,   /* undefinierat */
            RA_ALARM_OFF  =              1, /* LARM AV, må ej resetas */
            RA_ALARM_OFF_MUSTRESET  =   2, /* LARM AV, må resetas */
            RA_ALARM_ON  =              3, /* LARM PÅ, ej resetat */  
            RA_ALARM_ON_MUSTRESET  =    4, /* LARM PÅ, måste resetas  */
            RA_ALARM_ON_RESETED  =      5, /* LARM AV, men resestat  */
            RA_STATE_ON  =             6, /* Låsentill nästa ok */
            RA_ALARM_ON_MUSTRESET_PASSWORD  = 7, /* LARM PÅ, MÅSTE RESETAS MED PASSWORD*/
            RA_ALARM_OFF_MUSTRESET_PASSWORD  = 8, /* LARM AV,  MÅSTE RESETAS MED PASSWORD*/

            // Names R-Control handles alarms and colours areas and links by. Inferred from the states' texts
            // and from how R-Control uses them: an area with alarms to sign is Active, or NoPassword when one needs a
            // password, as the must-reset states are; a link to password alarms that are no longer on is
            // Cancelled; an alarm that went off without needing a reset leaves the list.
            NotActive = RA_ALARM_OFF_UNDEFINED,
            ActiveFollowedByNormal = RA_ALARM_OFF,
            OffNormal = RA_ALARM_OFF_MUSTRESET,
            NoChangeInAlarmState = RA_ALARM_ON,
            Active = RA_ALARM_ON_MUSTRESET,
            Signed = RA_ALARM_ON_RESETED,
            NoPassword = RA_ALARM_ON_MUSTRESET_PASSWORD,
            Cancelled = RA_ALARM_OFF_MUSTRESET_PASSWORD,
        }

        /// <summary>
        /// The four codes 7 to 10 fit the gap in NmtType's manover numbering.
        /// MANOVER_TYPE_INPUT_TEST 10 is the only one without a second name.
        /// </summary>
        public enum AlarmSectionControl
        {
            MANOVER_TYPE_INPUT_OMIT  = (0x07),
            MANOVER_TYPE_INPUT_RESTORE  = (0x08),
            MANOVER_TYPE_INPUT_EVENT_SIGN  = (0x09),
            MANOVER_TYPE_INPUT_TEST  = (0x0A),

            // Names the drawing items (DaldaLia.M5.DrawingEditorModule) send: include/omit carries the AlarmSectionOmitState in ExtraParam
            // (0 none = included), reset restores the section after an alarm.
            IncludeSection = MANOVER_TYPE_INPUT_OMIT,
            ResetSection = MANOVER_TYPE_INPUT_RESTORE,
            // R-Control signs an alarm of the input; the data access (RaServerDataAccess) resets the alarm on 9.
            Sign = MANOVER_TYPE_INPUT_EVENT_SIGN,

        }

        /// <summary>
        /// The states 0x00 to 0x0c are each used once. The second names below repeat some values:
        /// NoAlarm and Armed are both 8, and AlarmOccured and AlarmNormal are both 0x0b, so a
        /// switch can list only one of each pair. STATE_PENDING 1 has no second name.
        /// </summary>
        public enum AlarmSectionState
        {
            SECTIONSTATE_NONE  = (0x00),
            SECTIONSTATE_STATE_PENDING  = (0x01),
            SECTIONSTATE_OMITED_RETURN  = (0x02),
            SECTIONSTATE_OMITED_ZONEON  = (0x03),
            SECTIONSTATE_OMITED_ZONEON_DIR  = (0x04),
            SECTIONSTATE_OMITED_INFINITE  = (0x05),
            SECTIONSTATE_UNARMED  = (0x06),
            SECTIONSTATE_ARMINGERROR  = (0x07),
            SECTIONSTATE_NORMAL  = (0x08),
            SECTIONSTATE_ALARM  = (0x09),
            SECTIONSTATE_ALARM_SIGNED  = (0x0a),
            SECTIONSTATE_ALARMNORMAL  = (0x0b),
            SECTIONSTATE_WARNING  = (0x0c),

            // Names the drawing items (DaldaLia.M5.DrawingEditorModule) colour by: no alarm (grey), an alarm that occurred and is normal
            // again, or signed and kept until the next arming (yellow).
            NoAlarm = SECTIONSTATE_NORMAL,
            AlarmOccured = SECTIONSTATE_ALARMNORMAL,
            AlarmOccuredUntilNextAlarmOn = SECTIONSTATE_ALARM_SIGNED,

            // Names R-Control computes from a section's omit code and state bits (DataManager): the four omit
            // modes as AlarmSectionOmitState numbers them (1 return, 2 zone on, 3 infinite, 4 zone on dir), an
            // arming error 3 shown as door open, armed without alarm as normal.
            Undetermined = SECTIONSTATE_NONE,
            Omitted = SECTIONSTATE_OMITED_RETURN,
            OmittedSmal = SECTIONSTATE_OMITED_ZONEON,
            OmittedPermanent = SECTIONSTATE_OMITED_INFINITE,
            OmittedTill = SECTIONSTATE_OMITED_ZONEON_DIR,
            Disarmed = SECTIONSTATE_UNARMED,
            DoorOpen = SECTIONSTATE_ARMINGERROR,
            Armed = SECTIONSTATE_NORMAL,
            Alarm = SECTIONSTATE_ALARM,
            AlarmSigned = SECTIONSTATE_ALARM_SIGNED,
            AlarmNormal = SECTIONSTATE_ALARMNORMAL,
            Warning = SECTIONSTATE_WARNING
        }

        /// <summary>
        /// The omit modes 0 to 4 do not map onto AlarmSectionState by a fixed offset. RETURN goes 1
        /// to 2 and ZONEON 2 to 3, but INFINITE goes 3 to 5 and ZONEON_DIR 4 to 4, so the
        /// conversion must go name by name.
        /// </summary>
        public enum AlarmSectionOmitState
        {
            INPUT_OMIT_NONE= (0),
            INPUT_OMIT_RETURN=  (1),
            INPUT_OMIT_ZONEON=  (2),
            INPUT_OMIT_INFINITE=(3),
            INPUT_OMIT_ZONEON_DIR=  (4)
        }


        #endregion

        #region Arming
        /// <summary>
        /// States 0 to 8, consecutive. ARMED_HIGH_PRIO 6 sits between ARMED_WAIT_OFF and WALKTEST.
        /// default(ArmState) is UNARMED.
        /// </summary>
        public enum ArmState
        {
            ARM_STATE_UNARMED = 0,
            ARM_STATE_WARNING = 1,
            ARM_STATE_ARMING_WAIT_ON = 2,
            ARM_STATE_DELAYED = 3,
            ARM_STATE_ARMED = 4,
            ARM_STATE_ARMED_WAIT_OFF = 5,
            ARM_STATE_ARMED_HIGH_PRIO = 6,
            ARM_STATE_WALKTEST = 7,
            ARM_STATE_SERVICE = 8
        }

        #endregion

        /// <summary>
        /// The extra events (EventEx) that R-Control reads: the EVENTEX_TYPE codes of EventType.
        /// </summary>
        public enum RaExtraEventType
        {
            /// <summary>
            /// The values are 1, 6 and 7, the same numbers as the EventType members they come from,
            /// so an int read as one type keeps its number when cast to the other.
            /// </summary>
            AttendanceCardIn = EventType.EVENTEX_TYPE_ATTENDANCE_USER,
            AlarmSectionStatusChanged = EventType.EVENTEX_TYPE_INPUTEX_STATUS,
            DoorUnitStatusChanged = EventType.EVENTEX_TYPE_UNIT_STATUS
        }

        /// <summary>
        /// Kinds of an alarm reference; an input's reference has type 1.
        /// </summary>
        public enum AlarmRefType
        {
            /// <summary>
            /// Only 1 is named, so default(AlarmRefType), which is 0, has no name, and
            /// Enum.IsDefined returns false for it.
            /// </summary>
            Input = 1
        }

        #endregion
    }
}
