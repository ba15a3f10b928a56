/*
 * One-way WPF converter that turns an AlarmUnitInputViewModel into a 16×16 icon. A shared
 * background image is layered with an arrow whose image depends on IsVirtualConnection. Other
 * values and null give null, so the bound image stays empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DaldaLia.M5.Desktop.ViewModels;

namespace DaldaLia.M5.Desktop
{
    public class UnitInputToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AlarmUnitInputViewModel alarmUnitInputViewModel = value as AlarmUnitInputViewModel;
            if (alarmUnitInputViewModel == null) return null;

            // Children of a DrawingGroup are drawn in order, so the background is added first and
            // the arrow is painted over it; both use the same 16×16 rectangle at the origin.
            DrawingGroup composite = new DrawingGroup();
            if (alarmUnitInputViewModel.IsVirtualConnection)
            {
                // Virtual unit input
                composite.Children.Add(new ImageDrawing(GetBackground() , new Rect(0, 0, 16, 16)));
                composite.Children.Add(new ImageDrawing(GetVirtualArrow(), new Rect(0, 0, 16, 16)));
            }
            else
            {
                // Physical unit input
                composite.Children.Add(new ImageDrawing(GetBackground()    , new Rect(0, 0, 16, 16)));
                composite.Children.Add(new ImageDrawing(GetPhysicalArrow() , new Rect(0, 0, 16, 16)));
            }

            return new DrawingImage(composite);
        }
        
        /// <summary>
        /// The icon cannot be mapped back to a view model, so only one-way bindings may use this
        /// converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Získá podkladový obrázek vstupu
        /// </summary>
        private static BitmapImage GetBackground()
        {
            // Each call loads a new BitmapImage from the resources of the SystemTreeModule
            // assembly, so each conversion creates fresh bitmaps.
            return new BitmapImage(new Uri("pack://application:,,,/SystemTreeModule;component/Images/UnitInput/InputBackground.png"));
        }

        /// <summary>
        /// Získá obrázek "fyzického připojení vstupu"
        /// </summary>
        private static BitmapImage GetPhysicalArrow()
        {
            return new BitmapImage(new Uri("pack://application:,,,/SystemTreeModule;component/Images/UnitInput/ArrowPhysical.png"));
        }

        /// <summary>
        /// Získá obrázek "virtuálního připojení vstupu" 
        /// </summary>
        private static BitmapImage GetVirtualArrow()
        {
            return new BitmapImage(new Uri("pack://application:,,,/SystemTreeModule;component/Images/UnitInput/ArrowVirtual.png"));
        }
    }
}
