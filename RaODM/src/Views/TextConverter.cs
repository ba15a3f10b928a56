using System;
using System.Globalization;
using System.Windows.Data;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.ODM.Views
{
    /// <summary>
    /// Shows the text of the text id given as ConverterParameter, from the language service bound as the value.
    /// </summary>
    public class TextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var languageService = value as ILanguageService;
            return languageService == null ? parameter?.ToString() : languageService.GetText(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
