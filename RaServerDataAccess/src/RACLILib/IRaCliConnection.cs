/*
 * Declares the COM dispatch contract for a connection to an access-control server. Through it a
 * caller opens a session, either with a system name and credentials or with a client GUID. It can
 * then read the version, permissions, settings and system time, and send commands to doors,
 * inputs, alarm zones, attendance areas and offline units. Every member carries a fixed DispId, so
 * late-bound callers reach it by number rather than by name, and string arguments are marshalled
 * as BSTRs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RACLILib
{
	public interface IRaCliConnection
	{
		/// <summary>
		/// ServerLocation, UserID and Password default to empty strings and Options to -1, so a
		/// caller may pass only the event mask and system name. EventsWanted is a RaEventType flag
		/// set: for example, raEvAlarm | raEvZoneState gives 16 | 32 = 48.
		/// </summary>
		[DispId(1)]
		void Open([In] RaEventType EventsWanted, [In] [MarshalAs(UnmanagedType.BStr)] string SystemName, [In] [MarshalAs(UnmanagedType.BStr)] string ServerLocation = "", [In] [MarshalAs(UnmanagedType.BStr)] string UserID = "", [In] [MarshalAs(UnmanagedType.BStr)] string Password = "", [In] int Options = -1);

		[DispId(2)]
		void Close();

		[DispId(5)]
		string Version
		{
			// The getter repeats the property's DispId so that a dispatch call for Version
			// resolves to this accessor.
			[DispId(5)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// varPermissions is an in/out VARIANT, so the callee can read the value passed and replace
		/// it; Groups is an optional out BSTR.
		/// </summary>
		[DispId(9)]
		void GetPermissions([In] [Out] [MarshalAs(UnmanagedType.Struct)] ref object varPermissions, [MarshalAs(UnmanagedType.BStr)][Out][Optional] out string Groups);

		/// <summary>
		/// pArray is a by-reference VARIANT, so the callee can replace whatever the caller passed
		/// in.
		/// </summary>
		[DispId(13)]
		void SystemNames([MarshalAs(UnmanagedType.Struct)] ref object pArray, [MarshalAs(UnmanagedType.BStr)][In] string ServerLocation);

		[DispId(16)]
		string PersonalSettings
		{
			[DispId(16)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(16)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// IndexerName exposes this indexer to COM and other languages as SystemSettings instead of
		/// Item. Name is optional, so the indexer can be used without an argument.
		/// </summary>
		[IndexerName("SystemSettings")]
		[DispId(18)]
		string this[[In] [Optional] [MarshalAs(UnmanagedType.BStr)] string Name]
		{
			[DispId(18)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(18)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Type is a byte, so the command code passed is limited to 0-255.
		/// </summary>
		[DispId(46)]
		void DoorControl([In] int Unit, [In] byte Type, [In] int Time, [In] [MarshalAs(UnmanagedType.BStr)] string DisplayText);

		[DispId(58)]
		void GetAllAlarms();

		[DispId(66)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSystemTime();

		[DispId(96)]
		void ResetAlarmEx([In] int ID, [In] [MarshalAs(UnmanagedType.BStr)] string Password, [In] [MarshalAs(UnmanagedType.BStr)] string SignText);

		[DispId(103)]
		void AlarmZoneCommand([In] int PkZone, [In] int AlarmCmd, [In] int AlarmAuto);

		[DispId(106)]
		void GetMySecurityGroups([In][Out][MarshalAs(UnmanagedType.Struct)] ref object GroupNames);

		[DispId(116)]
		void InputControl([In] int Unit, [In] int Input, [In] int Manover, [In] int ExtraParam, [In] int Auto);

		[DispId(127)]
		void RefreshAllStates();

		[DispId(132)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetRaAdministratorObject();

		[DispId(191)]
		void AttendanceAreaEvents([In] int PkAttendanceArea, [In] bool btRemove);

		[DispId(192)]
		void AttendanceAreaSetZero([In] int PkAttendanceArea);

		[DispId(193)]
		void AttendanceAreaSetUserZero([In] int PkAttendanceArea, [In] int PkCard);

		[DispId(194)]
		void AttendanceAreaSetCounters([In] int PkAttendanceArea, [In] int lCount);

		[DispId(195)]
		void AttendanceAreaStopCounters([In] int PkAttendanceArea, [In] int dwTime);

		[DispId(196)]
		void AttendanceAreaStopAntipassback([In] int PkAttendanceArea, [In] int dwTime);

		/// <summary>
		/// lProgressId defaults to 0, so callers need not pass it.
		/// </summary>
		[DispId(210)]
		void PublishDrawingsToSystem([In] int lProgressId = 0);

		[DispId(213)]
		string UserName
		{
			[DispId(213)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Takes a client GUID string where Open takes a system name and credentials, and uses the
		/// same defaults for ServerLocation and Options.
		/// </summary>
		[DispId(214)]
		void OpenByGuid([In] RaEventType EventsWanted, [In] [MarshalAs(UnmanagedType.BStr)] string sourceClientGuid, [In] [MarshalAs(UnmanagedType.BStr)] string ServerLocation = "", [In] int Options = -1);

		/// <summary>
		/// Returns an int and also writes two BSTRs through out parameters; pvBlobSettings is a
		/// by-reference VARIANT that the callee may replace.
		/// </summary>
		[DispId(216)]
		int CreateOfflineUnitSettingBlob([In] int PkUnit, [MarshalAs(UnmanagedType.Struct)] ref object pvBlobSettings, [MarshalAs(UnmanagedType.BStr)] out string pLastEventTime, [MarshalAs(UnmanagedType.BStr)] out string pUnitSyncTime);

		/// <summary>
		/// vBlobEvents is a VARIANT passed by value, unlike the by-reference blobs of the
		/// neighbouring offline-unit methods, so a change the callee makes to it does not come back
		/// to the caller.
		/// </summary>
		[DispId(217)]
		void SyncOfflineUnitEventsBlob([In] int PkUnit, [MarshalAs(UnmanagedType.Struct)] object vBlobEvents, [In] [MarshalAs(UnmanagedType.BStr)] string UnitSyncTime, [In] [MarshalAs(UnmanagedType.BStr)] string readerConfiguration, [In] int bootloaderVersion, [In] int hardwareRevision, [In] int firmwareVersion);

		[DispId(218)]
		void CreateOfflineDeploymentBlob([In] int PkUnit, [MarshalAs(UnmanagedType.Struct)] ref object pvBlob);

		[DispId(224)]
		void GetConnectionString([MarshalAs(UnmanagedType.BStr)][Out] out string connStr);

		[DispId(225)]
		void SignalDbChanges([In] [MarshalAs(UnmanagedType.BStr)] string SystemName, [In] int OpId, [In] int TableNr, [In] int PostId, [In] int EventType, [In] [MarshalAs(UnmanagedType.BStr)] string Changes);

		[DispId(230)]
		void OpenVerifyDualLogin([In] [MarshalAs(UnmanagedType.BStr)] string UserID, [In] [MarshalAs(UnmanagedType.BStr)] string Password);

		[DispId(251)]
		void DoorControlUser([In] int Unit, [In] byte Type, [In] int Time, [In] int PkUser, [In] [MarshalAs(UnmanagedType.BStr)] string ClientInfo);

		/// <summary>
		/// The token comes back through the out BSTR, not as a return value.
		/// </summary>
		[DispId(256)]
		void GenerateRandomToken([In] int length, [MarshalAs(UnmanagedType.BStr)][Out] out string outToken);

		[DispId(260)]
		int ChangeOfflineUnitKey([In] int PkOfflineUnit, [In] int State);

		[DispId(261)]
		int GetOfflineUnitKeys([In] int PkOfflineUnit, [MarshalAs(UnmanagedType.Struct)] ref object pvData);
	}
}
