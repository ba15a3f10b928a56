/*
 * WPF value converter that colours a TestStatus for display: Failed is red, Passed is green, and
 * any other value, including NotRun, is transparent.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DaldaLia.M5.ODM.InternalDeviceTest.Converters
{
    public class TestStatusToColorConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // The value must be a boxed TestStatus; a null value makes this unboxing cast throw.
            switch ((TestStatus)value)
            {
                case TestStatus.Failed:
                    return Brushes.Red;
                case TestStatus.Passed:
                    return Brushes.Green;
                default:
                    return Brushes.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
