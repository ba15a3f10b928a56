/*
 * Turns a model item into display text for a WPF binding: the item's Name, read at runtime through
 * dynamic, or its TypeName when Name is empty, or "?" when both are empty.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.RControl.Converters
{
    public class StatusItemToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
#pragma warning disable
            var name = GetName((BaseModel)value);
#pragma warning restore
            if (String.IsNullOrEmpty(name))
            {
                return GetFallbackName((BaseModel)value);
            }
            else
            {
                return name;
            }
        }

        /// <summary>
        /// Conversion is one-way, so a binding that writes back would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static string GetName(BaseModel item)
        {
            dynamic dynamicItem = item;
#pragma warning disable
            // Null and empty Name both come back as "", which sends Convert down the fallback
            // path.
            return String.IsNullOrEmpty(dynamicItem.Name) ? "" : dynamicItem.Name;
#pragma warning restore
        }

        public static string GetFallbackName(BaseModel item)
        {
            dynamic dynamicItem = item;
#pragma warning disable
            if (!String.IsNullOrEmpty(dynamicItem.Name))
            {
                return dynamicItem.Name;
            }
            // Example: empty Name with TypeName "Sensor" gives "Sensor"; both empty gives "?".
            return String.IsNullOrEmpty(dynamicItem.TypeName) ? "?" : dynamicItem.TypeName;
#pragma warning restore
        }
    }
}
