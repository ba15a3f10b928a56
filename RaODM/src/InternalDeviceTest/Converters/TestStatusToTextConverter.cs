/*
 * Turns a TestStatus into Swedish display text for bindings, with separate wording for Failed,
 * NotRun and Passed.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DaldaLia.M5.ODM.InternalDeviceTest.Converters
{
    internal class TestStatusToTextConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value makes this unboxing cast throw rather than reach the default branch.
            switch ((TestStatus)value)
            {
                case TestStatus.Failed:
                    return "EJ OK";
                case TestStatus.NotRun:
                    return "Test ej kört";
                case TestStatus.Passed:
                    return "OK";
                // Any numeric value outside the three named members, such as (TestStatus)5, gets
                // the unknown-status text.
                default:
                    return "Okänd status";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
