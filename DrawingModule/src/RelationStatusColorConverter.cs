/*
 * Turns a RelationStatus binding value into a brush: dark gray for inactive, one RGB brush shared
 * by both sleeping states, another for ready to work, and transparent otherwise. Conversion back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DaldaLia.M5.Desktop.SystemResources;

namespace DaldaLia.M5.Desktop
{
    public class RelationStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a RelationStatus.
            switch ((RelationStatus)value)
            {
                case RelationStatus.Inactive:
                    return Brushes.DarkGray;
                case RelationStatus.Sleeping:
                case RelationStatus.SleepingQuarantine:
                    return new SolidColorBrush(Color.FromRgb(255, 192, 0));
                case RelationStatus.ReadyToWork:
                    return new SolidColorBrush(Color.FromRgb(112, 173, 71));
                default:
                    return Brushes.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
