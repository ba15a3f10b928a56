/*
 * Static helpers that extract bit fields from packed integer codes with masks and shifts.
 */
namespace M5ServerTypes.Utilities
{
    /// <summary>
    /// M5 Convert
    /// </summary>
    public static class M5Converter
    {
        #region 編集禁止
        public static int ParamToUnitNumber(int param)
        {
            // Yields bits 8–15 of param, e.g. 0x1234 gives 0x12.
            return (param & 0x000FFF00) / 256 & 0xFF;
        }
        public static int ParamToLocalUnitId(int param, int globalUnitId)
        {
            // Keeps bits 12–27 of globalUnitId and adds bits 8–19 of param.
            return (globalUnitId & 0x0FFFF000) + (param / 256 & 0xFFF);
        }
        public static int ParamExToInputIoNumber(int paramex)
        {
            return paramex & 0xFF;
        }

        public static int UnitIdToUnitNumber(int unitId)
        {
            return unitId & 0xFF;
        }

        public static int UnitIdToExtensionNumber(int unitId)
        {
            // Yields bits 12–27, e.g. 0x3000 gives 3.
            return (unitId & 0x0FFFF000) >> 12;
        }
        #endregion

    }
}
