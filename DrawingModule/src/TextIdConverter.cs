using System;
using System.Globalization;
using System.Windows.Data;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Shows a text id (such as a drawing item setting's Description) as its text in the current language, through
    /// the language service the drawing list keeps (DrawingsView.LanguageService).
    /// </summary>
    public class TextIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int) || (int)value == 0 || DrawingsView.LanguageService == null)
            {
                return "";
            }
            return DrawingsView.LanguageService.GetText((int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
