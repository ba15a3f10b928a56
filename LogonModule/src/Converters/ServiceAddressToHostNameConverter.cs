/*
 * Converts a bound service address string to the host part of the URI it parses to; converting
 * back always throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DaldaLia.M5.Desktop.Converters
{
    public class ServiceAddressToHostNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string address = value as string;
            // A null or non-string value is rejected here; a string that is not an absolute URI
            // makes the Uri constructor throw instead.
            if(!(value is string))
                throw new InvalidOperationException("The source must be a string");
            var uri = new Uri(address);
            return uri.Host;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
