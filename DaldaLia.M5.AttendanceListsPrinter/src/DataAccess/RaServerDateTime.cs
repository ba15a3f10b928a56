/*
 * Converts between DateTime and the server's fixed fourteen-digit, year-to-second text form.
 */
using System;
using System.Globalization;


namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    internal static class RaServerDateTime
    {
        private const string RaServerDateTimeFormat = "yyyyMMddHHmmss";

        internal static DateTime ToDateTime(string raServerDateTime)
        {
            // Surrounding whitespace is trimmed first, and a null argument fails at Trim. The
            // invariant culture keeps parsing independent of the machine locale. Text that doesn't
            // match the pattern makes ParseExact throw a FormatException.
            return DateTime.ParseExact(raServerDateTime.Trim(), RaServerDateTimeFormat, CultureInfo.InvariantCulture);
        }

        internal static string FromDateTime(DateTime dateTime)
        {
            return dateTime.ToString(RaServerDateTimeFormat);
        }
    }
}
