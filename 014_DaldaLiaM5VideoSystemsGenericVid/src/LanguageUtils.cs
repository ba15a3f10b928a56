using RaBaseLib;
using System;
using System.Runtime.InteropServices;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    internal static class LanguageUtils
    {
        /// <summary>
        /// Created lazily on the first call and then shared; the lazy creation has no locking.
        /// </summary>
        private static IRaBaseUtils _raBaseUtilsInstance;

        internal static string GetText(GenericNoParameterString text)
        {
            try
            {
                // Creates the registered COM class by CLSID and casts it to the RaBaseUtils
                // coclass type.
                return (_raBaseUtilsInstance ??
                        (_raBaseUtilsInstance = (RaBaseUtils)Activator.CreateInstance(
                            Marshal.GetTypeFromCLSID(new Guid("F2BC1754-5B63-4C17-84BF-10EBB20F94A5")))))
                    .GetRaText((int)text);
            }
            catch
            {
                // On any failure, such as the COM class not being registered, the enum member name
                // is returned, so logging never throws.
                return text.ToString();
            }
        }

        internal static string GetText(GenericOneParameterString text, String parameter)
        {
            try
            {
                return (_raBaseUtilsInstance ??
                        (_raBaseUtilsInstance = (RaBaseUtils)Activator.CreateInstance(
                            Marshal.GetTypeFromCLSID(new Guid("F2BC1754-5B63-4C17-84BF-10EBB20F94A5")))))
                    .GetRaText((int)text, parameter);
            }
            catch
            {
                return text.ToString();
            }
        }
    }
}
