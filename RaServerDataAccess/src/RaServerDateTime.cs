/*
 * Converts between DateTime and a fixed 14-digit yyyyMMddHHmmss string with 24-hour time.
 */
using System;
using System.Globalization;

namespace DaldaLia.M5.RaServerDataAccess
{
    internal static class RaServerDateTime
    {
        private const string RaServerDateTimeFormat = "yyyyMMddHHmmss";

        internal static DateTime ToDateTime(string raServerDateTime)
        {
            // Surrounding whitespace is trimmed first; anything else that does not match the exact
            // format makes ParseExact throw.
            return DateTime.ParseExact(raServerDateTime.Trim(), RaServerDateTimeFormat, CultureInfo.InvariantCulture);
        }

        internal static string FromDateTime(DateTime dateTime)
        {
            return dateTime.ToString(RaServerDateTimeFormat);
        }
    }
}
