/*
 * Holds the flag and code enums used by the RACLILib interop layer, together with the COM dispatch
 * interface of a recordset. RaEventType and RaPermissionTypes are bit masks meant to be combined
 * with bitwise OR, while RaMenus is a flat list of integer codes. IRaCliRecordset mirrors an ADODB
 * recordset and takes ADODB cursor, lock, type and direction enums. It is opened against a
 * RaCliConnection and read through Fields, EOF and MoveNext. It can also update, add and delete
 * rows, and run a stored procedure whose parameters are built with NewParameter.
 */
using ADODB;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RACLILib
{
	/// <summary>
	/// Each member except raEvNothing and raAll is a separate single bit, so values can be OR-ed
	/// together. raAll = 1+2+16+32+64+128+256 = 499, which includes raWaitForStart but not
	/// raEvTimeMinute. A caller who also wants minute events must add that bit: 499 | 512 = 1011.
	/// </summary>
	public enum RaEventType
	{
		raEvNothing = 0,
		raEvTime = 1,
		raEvSystemEvents = 2,
		raEvAlarm = 16,
		raEvZoneState = 32,
		raWaitForStart = 64,
		raEvInputExStatus = 128,
		raEvUnitStatus = 256,
		raEvTimeMinute = 512,
		raAll = 499,
	}
	/// <summary>
	/// These are plain integer codes, not flags. They are grouped in numeric bands: 1-12, 100-122,
	/// 200-225, 300-303, 400-456, and then 470 up to 900. Changing a member's value changes the
	/// number that any code storing or comparing it will see.
	/// </summary>
	public enum RaMenus
	{
		RAMENU_USERS = 1,
		RAMENU_USERS_DEPARTMENTS = 2,
		RAMENU_USERS_GROUPS = 3,
		RAMENU_ACCESSGROUPS = 4,
		RAMENU_FUNCTIONS = 5,
		RAMENU_PINCODES = 6,
		RAMENU_ACCESSZONES = 7,
		RAMENU_TIMEZONES = 8,
		RAMENU_CALENDER = 9,
		RAMENU_OPERATORS = 10,
		RAMENU_CHANGE_PASSWORD = 11,
		RAMENU_CAMERA = 12,

		RAMENU_REPORT_SAVE = 100,
		RAMENU_REPORT_EVENTS = 101,
		RAMENU_REPORT_USERS = 102,
		RAMENU_REPORT_ACCESSGROUPS = 103,
		RAMENU_REPORT_FUNCTIONS = 104,
		RAMENU_REPORT_PINCODES = 105,
		RAMENU_REPORT_ACCESSZONES = 106,
		RAMENU_REPORT_TIMEZONES = 107,
		RAMENU_REPORT_CALENDER = 108,
		RAMENU_REPORT_ADMINISTRATORS = 109,
		RAMENU_REPORT_UNITS = 110,
		RAMENU_REPORT_SELECTIONS = 111,
		RAMENU_REPORT_MACHINEGROUPTYPES = 112,
		RAMENU_REPORT_MACHINEGROUPS = 113,
		RAMENU_REPORT_EVENTFILTER = 114,
		RAMENU_REPORT_ACTIONS = 115,
		RAMENU_REPORT_ELSERROR = 116,
		RAMENU_REPORT_IALARMADDRESS = 117,
		RAMENU_REPORT_IALARMRECEIVERS = 118,
		RAMENU_REPORT_RECEIVERS = 119,
		RAMENU_REPORT_CAMERA = 120,
		RAMENU_REPORT_ID06 = 121,
		RAMENU_REPORT_ALARMACTIONTEXT = 122,

		RAMENU_SYSUNITS = 200,
		RAMENU_SYSUNITS_SCAN = 201,
		RAMENU_SYSUNITS_BMTS_CONF = 202,
		RAMENU_SYSUNITS_DOMAINS = 203,
		RAMENU_TRANSFER = 220,
		RAMENU_ERASEUNIT = 221,
		RAMENU_UNITKONFIG = 222,
		RAMENU_UPGRADE = 223,
		RAMENU_ZONES = 224,
		RAMENU_TRANSFER_IMAGE = 225,

		RAMENU_BACKUP = 300,
		RAMENU_DELETE_SYSDATA = 301,
		RAMENU_SCHEDULES = 302,
		RAMENU_ADMINBIN = 303,

		RAMENU_SETTINGS = 400,
		RAMENU_SETTINGS_SYS_GENERAL = 410,
		RAMENU_SETTINGS_SYS_TIME = 411,
		RAMENU_SETTINGS_SYS_USERFIELDS = 412,
		RAMENU_SETTINGS_SYS_DAYS = 413,
		RAMENU_SETTINGS_SYS_MODULES = 414,
		RAMENU_SETTINGS_SYS_RESERVATIONCOUNTER = 415,
		RAMENU_SETTINGS_SYS_REPORTS = 416,
		RAMENU_SETTINGS_CARDTYPES = 417,
		RAMENU_SETTINGS_SYS_EMAIL = 418,
		RAMENU_SETTINGS_SYS_PASSWORD_POLICY = 419,
		RAMENU_SETTINGS_CLIENT_CARDIDREADER = 450,
		RAMENU_SETTINGS_CLIENT_USERS = 451,
		RAMENU_SETTINGS_ADMIN_GENERAL = 452,
		RAMENU_SETTINGS_ADMIN_AG = 453,
		RAMENU_SETTINGS_ADMIN_EMAIL = 454,
		RAMENU_SETTINGS_ADMIN_LAYOUT = 455,
		RAMENU_SETTINGS_ADMIN_TREE = 456,

		RAMENU_INDICATION = 470,
		RAMENU_EVENTFILTER = 480,
		RAMENU_ACTIONS = 490,
		RAMENU_EVENTTYPES = 492,
		RAMENU_EVENTTYPES_FULL = 493,
		RAMENU_DRAWINGEDITOR = 494,

		RAMENU_SELECTIONS = 500,
		RAMENU_MACHINEGROUPS = 502,
		RAMENU_RESERVATIONS_COUNTER = 504,
		RAMENU_RESERVATIONS = 505,
		RAMENU_BACKUP_RESERVATIONS = 507,
		RAMENU_CHARGING = 508,
		RAMENU_COST = 510,
		RAMENU_ELS_ERRORS = 511,
		RAMENU_ELS_DOCUMENTS = 512,
		RAMENU_ELS_INFOMESSAGES = 513,
		RAMENU_EVENTS = 600,
		RAMENU_ALARMS = 610,
		RAMENU_ALARMS_ACKNOWLEDGE = 611,
		RAMENU_SYSTEMTIME = 612,
		RAMENU_MZONE_CLEAR = 613,
		RAMENU_READERCONFIG = 614,
		RAMENU_TEMPLATES = 650,
		RAMENU_MAP = 700,
		RAMENU_IALARMSYSTEMS = 701,
		RAMENU_IALARAMINPUTTYPES = 702,
		RAMENU_IALARAMOUTPUTTYPES = 703,
		RAMENU_IALARMTYPES = 704,
		RAMENU_IALARMRECEIVERS = 705,
		RAMENU_FLOORS = 750,
		RAMENU_FIELDCONNECTIONS = 751,
		RAMENU_LOADBALANCE = 752,
		RAMENU_VISITORS = 800,
		RAMENU_VISITORS_REPORT = 801,
		RAMENU_ATTENDANCE = 802,
		RAMENU_ATTENDANCE_SETZERO_CARD = 803,
		RAMENU_ATTENDANCE_SETZERO_COUNTERS = 804,
		RAMENU_ATTENDANCE_STOP_COUNTERS = 805,
		RAMENU_ATTENDANCE_STOP_ANTIPASSBACK = 806,
		RAMENU_ATTENDANCE_SETZERO_ATTENDANCEAREA = 807,
		RAMENU_EVENTWINDOWS = 850,
		RAMENU_ALARMACTIONTEXT = 900
	}

	/// <summary>
	/// The allow bits are 1, 2, 4, 8, 16 and 32, and RaDbAllowAll = 63 is their OR. The block flags
	/// start at 64, each a separate higher bit, so AllowAll contains no block bit. A mask can carry
	/// both kinds: RaDbPermissionRead | RaDbBlockWrite = 1 | 128 = 129.
	/// </summary>
	public enum RaPermissionTypes
	{
		RaDbAllowAll = 63,
		RaDbPermissionRead = 1,
		RaDbPermissionWrite = 2,
		RaDbPermissionDelete = 4,
		RaDbPermissionAdd = 8,
		RaDbPermissionStamp = 32,
		RaDbPermissionPermissions = 16,
		RaDbBlockRead = 64,
		RaDbBlockWrite = 128,
		RaDbBlockAdd = 256,
		RaDbBlockStamp = 512,
		RaDbBlockPermissions = 1024,
		RaDbBlockDelete = 2048
	}

	/// <summary>
	/// DefaultMember names Fields, which also has DispId 0, the COM default-member id. Using the
	/// recordset as a value, or indexing it, therefore reaches Fields.
	/// </summary>
	[DefaultMember("Fields")]
	public interface IRaCliRecordset
	{
		/// <summary>
		/// Source and ActiveConnection are optional. When omitted, the other arguments give a
		/// forward-only cursor with optimistic locking and Options -1, the same Options default as
		/// the connection's Open.
		/// </summary>
		[DispId(1)]
		void Open([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Source, [Optional] [MarshalAs(UnmanagedType.Interface)] [In] RaCliConnection ActiveConnection, [In] ADODB.CursorTypeEnum CursorType = ADODB.CursorTypeEnum.adOpenForwardOnly, [In] ADODB.LockTypeEnum LockType = ADODB.LockTypeEnum.adLockOptimistic, [In] int Options = -1);

		[DispId(0)]
		RaCliCollections Fields
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Update both returns an int and writes an int through the optional out pRetVal; Fields
		/// and Values are passed as VARIANTs.
		/// </summary>
		[DispId(3)]
		int Update([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Fields, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Values, [Optional] out int pRetVal);

		[DispId(4)]
		void AddNew([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object FieldList, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Values);

		/// <summary>
		/// EOF is read-only. Paired with MoveNext it gives a forward walk: read Fields, call
		/// MoveNext, and stop once EOF is true.
		/// </summary>
		[DispId(6)]
		bool EOF
		{
			[DispId(6)]
			get;
		}

		[DispId(7)]
		void MoveNext();

		/// <summary>
		/// This property is write-only: a connection can be assigned here or passed to Open or
		/// ExecuteStoredProc, but it cannot be read back through this interface.
		/// </summary>
		[DispId(11)]
		RaCliConnection ActiveConnection
		{
			[param: MarshalAs(UnmanagedType.Interface)]
			[param: In]
			[DispId(11)]
			set;
		}

		[DispId(12)]
		void Close();

		/// <summary>
		/// With the default AffectRecords, only the current record is affected.
		/// </summary>
		[DispId(13)]
		void Delete([In] ADODB.AffectEnum AffectRecords = ADODB.AffectEnum.adAffectCurrent);

		/// <summary>
		/// StoredProcedure is write-only and has no getter.
		/// </summary>
		[DispId(14)]
		string StoredProcedure
		{
			[DispId(14)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// DefaultParameterValue supplies "", adEmpty, adParamInput and 0 for arguments left out;
		/// Value is an optional VARIANT with no default.
		/// </summary>
		[DispId(15)]
		void NewParameter([Optional][DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] [In] string Name, [Optional][DefaultParameterValue(ADODB.DataTypeEnum.adEmpty)] [In] ADODB.DataTypeEnum Type, [Optional][DefaultParameterValue(ADODB.ParameterDirectionEnum.adParamInput)] [In] ADODB.ParameterDirectionEnum Direction, [Optional][DefaultParameterValue(0)] [In] int Size, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Value);

		/// <summary>
		/// Takes the same cursor, lock and Options defaults as Open but has no Source argument; the
		/// connection is optional here too.
		/// </summary>
		[DispId(16)]
		void ExecuteStoredProc([Optional] [MarshalAs(UnmanagedType.Interface)] [In] RaCliConnection ActiveConnection, [In] ADODB.CursorTypeEnum CursorType = ADODB.CursorTypeEnum.adOpenForwardOnly, [In] ADODB.LockTypeEnum LockType = ADODB.LockTypeEnum.adLockOptimistic, [In] int Options = -1);
	}
}
