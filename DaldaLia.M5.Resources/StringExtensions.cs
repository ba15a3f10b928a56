using System;

namespace DaldaLia.M5.Resources
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum member named by the text (case ignored), or defaultValue when none is.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(value, true, out result) ? result : defaultValue;
        }
    }
}
