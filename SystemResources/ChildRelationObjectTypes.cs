using System;

namespace SystemResources
{
    /// <summary>
    /// The kinds of child objects that a relation query asks for; combined as flags. The names the trees ask for
    /// (the *Info names, CentralUnitUnit) stand for the kinds the relation facades test.
    /// </summary>
    [Flags]
    public enum ChildRelationObjectTypes
    {
        AlarmArea = 1,
        AlarmAreaInfo = AlarmArea,
        AlarmSection = 1 << 2,
        AlarmSectionInfo = Section,
        AlarmSystem = 1 << 4,
        AlarmUnit = 1 << 5,
        AlarmUnitInputInfo = Section,
        AttendanceArea = 1 << 7,
        CentralUnit = 1 << 8,
        CentralUnitConnection = 1 << 9,
        CentralUnitUnit = CentralUnit | Unit,
        DbIoInfo = AlarmSystem,
        Ios = 1 << 12,
        Section = 1 << 13,
        TerminalBusUnit = 1 << 14,
        Unit = 1 << 15,
        UnitInput = 1 << 16
    }
}
