using System;
using System.Globalization;

namespace SystemResources
{
    /// <summary>
    /// Reads RaServer's time strings ("yyyyMMddHHmmss") and the time in its record stamps.
    /// </summary>
    public static class RaTimeStampHelper
    {
        private const string RaServerDateTimeFormat = "yyyyMMddHHmmss";

        public static DateTime Parse(string raServerDateTime)
        {
            return DateTime.ParseExact(raServerDateTime.Trim(), RaServerDateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The time a record was changed, from its stamp: one leading character, then the time up to the first '/'.
        /// </summary>
        public static DateTime GetModifiedDate(string raStamp)
        {
            return Parse(raStamp.Substring(1, raStamp.IndexOf("/", 2, StringComparison.Ordinal) - 1));
        }
    }

    public static class RaStampModifiedComparer
    {
        /// <summary>
        /// True when the second stamp was changed after the first.
        /// </summary>
        public static bool IsNewer(string raStamp, string otherRaStamp)
        {
            return RaTimeStampHelper.GetModifiedDate(otherRaStamp) > RaTimeStampHelper.GetModifiedDate(raStamp);
        }
    }
}
