namespace SystemResources
{
    /// <summary>
    /// Database tables of RaServer. A member that names one of RaServer's table groups has that group's number (the
    /// data access casts the server's table numbers to this enum); the numbers of the others are not in the code.
    /// </summary>
    public enum RaTable
    {
        None = 0,
        NONE = 0,
        AccessLevel = 1,
        VadminCards = 2,
        VadminConnections = 3,
        Administrator = 4,
        VadminDates = 5,
        VadminDepartments = 6,
        VadminFunctions = 7,
        VSettings = 10,
        VUnits = 14,
        VTimePer = 18,
        VadminFloors = 50,
        InfoMessage = 54,
        Languages = 59,
        LoadBalanceTransactions = 69,
        DRAWING = 70,
        DRAWING_ITEM_ICON = 77,
        VAdminOfflineUnit = 89,
        VadminDomains = 101,
        VadminMachineGroups,
        VadminMachineGroupTypes,
        VMacPre,
        VReaderAccess,
        VReaderCount,
        INT_CCTV_CAMERA,
        INT_DAT_DRAWING_TYPES,
        INT_ID_ATTENDANCE_AREA,
        INT_SYS_ALARM_AREL,
        INT_SYS_INPUTSECTION,
        INT_SYS_UNIT
    }
}
