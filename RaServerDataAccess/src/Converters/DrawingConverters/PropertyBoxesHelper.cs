using System;
using System.Globalization;
using DaldaLia.M5.BusinessObjects;

namespace DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters
{
    public static class BoolPropertyExtentions
    {
        /// <summary>
        /// Saves a BoolProperty as a <see cref="string"/>.
        /// </summary>
        /// <param name="prop">The property to be saved.</param>
        /// <returns>The saved string.</returns>
        public static string ToSaveString(this BoolProperty prop)
        {
            // Written as "True" or "False", the same as the ShowNameOnDrawing default read back.
            return prop.IsActivated.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class BoolWithAccessLevelPropertyExtentions
    {
        /// <summary>
        /// Saves a BoolWithAccessLevelProperty as a <see cref="string"/>.
        /// </summary>
        /// <param name="prop">The property to be saved.</param>
        /// <returns>The saved string.</returns>
        public static string ToSaveString(this BoolWithAccessLevelProperty prop)
        {
            // The format is "IsActivated,AccessLevel", for example "True,3". The order must match
            // the parsing in BoolWithAccessLevelProperty.
            string result = prop.IsActivated.ToString(CultureInfo.InvariantCulture) + ",";
            result += prop.AccessLevel.ToString(CultureInfo.InvariantCulture);
            return result;
        }
    }

    public static class BoolWithTimeSpanPropertyExtentions
    {
        /// <summary>
        /// Saves a BoolWithTimeSpanProperty as a <see cref="string"/>.
        /// </summary>
        /// <param name="prop">The property to be saved.</param>
        /// <returns>The saved string.</returns>
        public static string ToSaveString(this BoolWithTimeSpanProperty prop)
        {
            // The format is "IsActivated,TimeSpan,UserCanShortenTimeSpan,AccessLevel", for example
            // "True,5,False,2". The field order must match the parsing of this property. The
            // read-side defaults of "false,5,false" carry only the first three fields.
            var result = prop.IsActivated.ToString(CultureInfo.InvariantCulture) + ",";
            result += prop.TimeSpan.ToString(CultureInfo.InvariantCulture) + ",";
            result += prop.UserCanShortenTimeSpan.ToString(CultureInfo.InvariantCulture) + ",";
            result += prop.AccessLevel.ToString(CultureInfo.InvariantCulture);
            return result;
        }
    }
}
