using static SystemResources.Unit;

namespace DaldaLia.M5.BusinessObjects.Enum
{
    /// <summary>
    /// The offline unit generations, as unit types: Gen1 and Gen2.
    /// </summary>
    public static class OfflineUnitType
    {
        public const UnitType OT_NT_9680 = UnitType.Mif800;
        public const UnitType OT_NT_9780 = UnitType.Mif810;
    }
}
