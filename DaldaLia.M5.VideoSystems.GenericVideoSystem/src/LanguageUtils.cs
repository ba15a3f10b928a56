/*
 * Looks up display text by ID through a COM object that is created on first use and shared by both
 * overloads. Any failure, including failure to create that object, returns the enum member's name
 * instead. Because the field then stays null, creation is tried again on the next call.
 */
using RaBaseLib;
using System;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    internal static class LanguageUtils
    {
        private static IRaBaseUtils _raBaseUtilsInstance;

        internal static string GetText(GenericNoParameterString text)
        {
            try
            {
                // Creates the RaBaseUtils coclass with new, as the interop type does (creation by
                // CLSID aborts a Mono process).
                return (_raBaseUtilsInstance ??
                        (_raBaseUtilsInstance = new RaBaseUtils()))
                    .GetRaText((int)text);
            }
            catch
            {
                return text.ToString();
            }
        }

        internal static string GetText(GenericOneParameterString text, String parameter)
        {
            try
            {
                return (_raBaseUtilsInstance ??
                        (_raBaseUtilsInstance = new RaBaseUtils()))
                    .GetRaText((int)text, parameter);
            }
            catch
            {
                return text.ToString();
            }
        }
    }
}
