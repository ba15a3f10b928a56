/*
 * Gives each RaTables member a fixed integer and declares five callback signatures for connection
 * events whose arguments arrive as ints and BSTR strings. The enum carries no behaviour of its
 * own. Because every value is written out, anything that stores or exchanges these numbers as
 * plain int would see a different number if a member were renumbered. The delegates only fix
 * parameter order, types and marshalling for the handlers that match them.
 */
namespace RACLILib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Values 1 through 99 are each used by exactly one member below, with no gaps, while the two
    /// leading members, 256 and 100, sit outside that run; a loop from 1 to 99 therefore visits
    /// every numbered member exactly once.
    /// </summary>
    public enum RaTables {
        
        /// <summary>
        /// 256 is the largest value in the enum, and Enum.GetValues returns members sorted by
        /// value, so this member comes last in that list even though it is declared first.
        /// </summary>
        MAX_RASECURITYGROUPS = 256,
        
        /// <summary>
        /// 100 is one more than the highest numbered member, RA_TG_NR_WEBDEVICE at 99, so an array
        /// of this length indexed by member value would cover 0 to 99.
        /// </summary>
        ANTAL_TABELLGRUPPER = 100,
        
        /// <summary>
        /// The run starts at 1, so default(RaTables), which is 0, matches no member and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        RA_TG_NR_ACCESSGROUPS = 1,
        
        /// <summary>
        /// Same value, 2, as ObjectType.Card in the AdminBin enums.
        /// </summary>
        RA_TG_NR_CARDS = 2,
        
        RA_TG_NR_CONNECTIONS = 3,
        
        RA_TG_NR_RAUSERS = 4,
        
        RA_TG_NR_DATES = 5,
        
        RA_TG_NR_DEPARTMENTS = 6,
        
        RA_TG_NR_FUNCTIONS = 7,
        
        RA_TG_NR_PINCODES = 8,
        
        RA_TG_NR_RASECURITYGROUPS = 9,
        
        RA_TG_NR_RASETTINGS = 10,
        
        RA_TG_NR_REPORT = 11,
        
        RA_TG_NR_SCHEDULES = 12,
        
        RA_TG_NR_TEMPLATES = 13,
        
        RA_TG_NR_UNITS = 14,
        
        RA_TG_NR_USERGROUPS = 15,
        
        /// <summary>
        /// Same value, 16, as ObjectType.User in the AdminBin enums.
        /// </summary>
        RA_TG_NR_USERS = 16,
        
        RA_TG_NR_ACCESSZONES = 17,
        
        RA_TG_NR_TIMEZONES = 18,
        
        RA_TG_NR_EVENTS = 19,
        
        RA_TG_NR_RASYSTEMS = 20,
        
        RA_TG_NR_ZONES = 21,
        
        RA_TG_NR_ZBOOKCARDGROUPS = 22,
        
        RA_TG_NR_ZBOOKOBJECTS = 23,
        
        RA_TG_NR_ZBOOKOBJECTTYPES = 24,
        
        RA_TG_NR_ZBOOKAREA = 25,
        
        RA_TG_NR_ZBOOKINFOTEXT = 26,
        
        RA_TG_NR_ALARMFILTER = 27,
        
        RA_TG_NR_ALARMACTIONS = 28,
        
        RA_TG_NR_ALARMRECIVERS = 29,
        
        RA_TG_NR_ELSUNITS = 30,
        
        RA_TG_NR_ELSERRORS = 31,
        
        RA_TG_NR_DEBCOST = 32,
        
        RA_TG_NR_DEBTRANSACTIONS = 33,
        
        RA_TG_NR_DEBPERIODS = 34,
        
        RA_TG_NR_STATEWINDOWS = 35,
        
        RA_TG_NR_SELECTIONS = 36,
        
        RA_TG_NR_REPORT_SELECTIONS = 37,
        
        RA_TG_NR_IALARMTYPES = 38,
        
        RA_TG_NR_IALARMINPUTTYPES = 39,
        
        RA_TG_NR_IALARMOUTPUTTYPES = 40,
        
        RA_TG_NR_IALARMRECEIVERS = 41,
        
        RA_TG_NR_IALARMREFS = 42,
        
        RA_TG_NR_IALARMSYSTEMS = 43,
        
        RA_TG_NR_RELATIONS = 44,
        
        RA_TG_NR_CAMERAS = 45,
        
        RA_TG_NR_RESISTORLEVELS = 46,
        
        RA_TG_NR_MAPGRAPH = 47,
        
        RA_TG_NR_DEBPRICELISTS = 48,
        
        RA_TG_NR_MIFARE = 49,
        
        RA_TG_NR_FLOORS = 50,
        
        RA_TG_NR_FIELDCONNECTIONS = 51,
        
        RA_TG_NR_COLORTHEME = 52,
        
        RA_TG_NR_DOCUMENTS = 53,
        
        RA_TG_NR_INFOMESSAGES = 54,
        
        RA_TG_NR_MESSAGERELATIONS = 55,
        
        RA_TG_NR_NOTIFYLIST = 56,
        
        RA_TG_NR_NOTIFYLISTUNITS = 57,
        
        RA_TG_NR_TERMTRANSACTIONDATA = 58,
        
        RA_TG_NR_LANGUAGES = 59,
        
        RA_TG_NR_VISITORS = 60,
        
        RA_TG_NR_FOLDERS = 61,
        
        RA_TG_NR_COMPANIES = 62,
        
        RA_TG_NR_VISITORCATEGORIES = 63,
        
        RA_TG_NR_ATTENDANCEAREAS = 64,
        
        RA_TG_NR_ATTENDANCEAREAUNITS = 65,
        
        RA_TG_NR_EVENTWINDOWS = 66,
        
        RA_TG_NR_EVENTWINDOWCONNECTIONS = 67,
        
        RA_TG_NR_EVENTWINDOWADMINREF = 68,
        
        RA_TG_NR_LOADBALANCETRANSACTIONS = 69,
        
        RA_TG_NR_DRAWINGS = 70,
        
        RA_TG_NR_DRAWING_DOORS = 71,
        
        RA_TG_NR_DRAWING_ZONES = 72,
        
        RA_TG_NR_DRAWING_CAMERAS = 73,
        
        RA_TG_NR_DRAWING_SECTIONS = 74,
        
        RA_TG_NR_DRAWING_LINKDRAWINGS = 75,
        
        RA_TG_NR_DRAWING_ATTENDANCEAREAS = 76,
        
        RA_TG_NR_DRAWING_ITEM_ICONS = 77,
        
        RA_TG_NR_DRAWINGCONVERTED = 78,
        
        RA_TG_NR_DRAWINGCONVGRAPHICS = 79,
        
        RA_TG_NR_DRAWINGCONVUNITRELATIONS = 80,
        
        RA_TG_NR_DRAWINGCONVGRAPHICRELATIONS = 81,
        
        RA_TG_NR_DRAWINGUNITRELATIONS = 82,
        
        RA_TG_NR_ALARMACTIONTEXTS = 83,
        
        RA_TG_NR_ALARMACTIONTEXTREFS = 84,
        
        /// <summary>
        /// Members with the RA_VTG prefix, here, at 86 and at 97, stay inside the same 1 to 99 run
        /// as the RA_TG members, so the prefix does not change the numbering.
        /// </summary>
        RA_VTG_NR_SYSTEMDATA_UNIT = 85,
        
        RA_VTG_NR_UNITLOGO = 86,

        /// <summary>
        /// Every member has an explicit value, so adding one between existing members does not
        /// shift the numbers after it.
        /// </summary>
        RA_TG_NR_ADMINBIN = 87,
        
        RA_TG_NR_OFFLINEDOORGROUPS = 88,
        
        RA_TG_NR_OFFLINEUNITS = 89,
        
        RA_TG_NR_ACCESSGROUPOFFLINEUNITGROUP = 90,
        
        RA_TG_NR_OFFLINEUNITGROUPS_OFFLINEUNITS = 91,
        
        RA_TG_NR_OFFLINEDATA = 92,
        
        RA_TG_NR_OFFLINEDATAPROFILERELATION = 93,
        
        RA_TG_NR_OFFLINEDOORFUNCTIONS = 94,
        
        RA_TG_NR_OFFLINEDATAUNITRELATION = 95,
        
        RA_TG_NR_OFFLINECARDSBLACKLIST = 96,
        
        RA_VTG_NR_OFFLINEPINCODE = 97,
        
        RA_TG_NR_WEBPOLICY = 98,
        
        /// <summary>
        /// A new member after this one cannot take 100, which ANTAL_TABELLGRUPPER already holds; C#
        /// accepts duplicate enum values without complaint, and ToString on 100 could then return
        /// either name.
        /// </summary>
        RA_TG_NR_WEBDEVICE = 99,
    }

    /// <summary>
    /// Each int argument is passed in only, and bstrZeroTime is marshalled from a COM BSTR, the
    /// length-prefixed string type COM uses, into a managed string.
    /// </summary>
    public delegate void _IRaCliConnectionEvents_AttendanceAreaStateEventHandler([System.Runtime.InteropServices.InAttribute()] int MoveZoneNumber, [System.Runtime.InteropServices.InAttribute()] int btLevelNotZero, [System.Runtime.InteropServices.InAttribute()] int btLevelHigh, [System.Runtime.InteropServices.InAttribute()] int btMaxStayTimeAlarm, [System.Runtime.InteropServices.InAttribute()] int btStoppedCount, [System.Runtime.InteropServices.InAttribute()] int btStoppedAntipassback, [System.Runtime.InteropServices.InAttribute()] int dwCount, [System.Runtime.InteropServices.InAttribute()] int dwTotalInCount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrZeroTime);

    /// <summary>
    /// Index through RaSystem follow the same order and types as the ref parameters of
    /// _clsSysEvents.GetFormatedSysEvent; this delegate adds EvOptions and lPkCameraRelation after
    /// them, while that method adds IsDB instead.
    /// </summary>
    public delegate void _IRaCliConnectionEvents_RaServerEventExEventHandler([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] int Unit, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Tid, [System.Runtime.InteropServices.InAttribute()] int lType, [System.Runtime.InteropServices.InAttribute()] int Param1, [System.Runtime.InteropServices.InAttribute()] int Param2, [System.Runtime.InteropServices.InAttribute()] int Param3, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ParamEx, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextParam, [System.Runtime.InteropServices.InAttribute()] int RaSystem, [System.Runtime.InteropServices.InAttribute()] int EvOptions, [System.Runtime.InteropServices.InAttribute()] int lPkCameraRelation);

    /// <summary>
    /// A handler must keep this exact parameter order, because event arguments are matched by
    /// position and not by name: ID, Param1, Error, then the BSTR TextInfo.
    /// </summary>
    public delegate void _IRaCliConnectionEvents_ServerAscWorkResultEventHandler([System.Runtime.InteropServices.InAttribute()] int ID, [System.Runtime.InteropServices.InAttribute()] int Param1, [System.Runtime.InteropServices.InAttribute()] int Error, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextInfo);

    /// <summary>
    /// Shares ID and the trailing BSTR TextInfo with the work-result handler above, but carries
    /// dwType, RaError and four numbered Param values between them.
    /// </summary>
    public delegate void _IRaCliConnectionEvents_ServerWorkInfoEventHandler([System.Runtime.InteropServices.InAttribute()] int ID, [System.Runtime.InteropServices.InAttribute()] int dwType, [System.Runtime.InteropServices.InAttribute()] int RaError, [System.Runtime.InteropServices.InAttribute()] int Param1, [System.Runtime.InteropServices.InAttribute()] int Param2, [System.Runtime.InteropServices.InAttribute()] int Param3, [System.Runtime.InteropServices.InAttribute()] int Param4, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string TextInfo);

    /// <summary>
    /// All six arguments are in-only ints, so no string conversion happens when this handler is
    /// called.
    /// </summary>
    public delegate void _IRaCliConnectionEvents_ZoneStateEventHandler([System.Runtime.InteropServices.InAttribute()] int ZoneNumber, [System.Runtime.InteropServices.InAttribute()] int AlarmState, [System.Runtime.InteropServices.InAttribute()] int AlarmStateParams, [System.Runtime.InteropServices.InAttribute()] int ArmingError, [System.Runtime.InteropServices.InAttribute()] int DepZoneNr, [System.Runtime.InteropServices.InAttribute()] int bAlarmOnOptions);
}
