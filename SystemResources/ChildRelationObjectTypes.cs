using System;

namespace SystemResources
{
    /// <summary>
    /// The kinds of child objects that a relation query asks for; combined as flags.
    /// </summary>
    [Flags]
    public enum ChildRelationObjectTypes
    {
        AlarmArea = 1,
        AlarmAreaInfo = 1 << 1,
        AlarmSection = 1 << 2,
        AlarmSectionInfo = 1 << 3,
        AlarmSystem = 1 << 4,
        AlarmUnit = 1 << 5,
        AlarmUnitInputInfo = 1 << 6,
        AttendanceArea = 1 << 7,
        CentralUnit = 1 << 8,
        CentralUnitConnection = 1 << 9,
        CentralUnitUnit = 1 << 10,
        DbIoInfo = 1 << 11,
        Ios = 1 << 12,
        Section = 1 << 13,
        TerminalBusUnit = 1 << 14,
        Unit = 1 << 15,
        UnitInput = 1 << 16
    }
}
