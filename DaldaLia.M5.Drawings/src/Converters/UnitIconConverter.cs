/*
 * Converts a UnitVisualStyle value into a resource fetched by key from the running WPF
 * application's resources, for use in one-way bindings. Convert picks a key per style through a
 * switch and asks Application.Current for it. Only four styles get their own key, and all others,
 * including values not named in the switch, fall back to "UnknownDevice".
 */
using System;
using System.Windows;
using System.Windows.Data;

using SystemResources;

namespace DaldaLia.M5.Drawings.Converters
{
    [ValueConversion(typeof(UnitVisualStyle), typeof(string))]
    internal class UnitIconConverter : IValueConverter
    {
        public ResourceDictionary ResourceDictionary { get; set; }

        /// <summary>
        /// The value must be a boxed UnitVisualStyle, since unboxing null or another type throws
        /// before any lookup. Application.Current must also exist, so outside a running WPF
        /// application this fails.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object o;
            switch ((UnitVisualStyle)value)
            {
                case UnitVisualStyle.A1Slave:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.A10V4:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.A10V5:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.A15Controller:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.AccessSinglePlusFeig:
                    o = Application.Current.TryFindResource("ProxReaderDisplayKeyboard");
                    break;
                case UnitVisualStyle.AccessSingleFeig:
                    o = Application.Current.TryFindResource("ProxReaderDisplay");
                    break;
                case UnitVisualStyle.AccessSingle10V4:
                    o = Application.Current.TryFindResource("DisplayKeyboard");
                    break;
                case UnitVisualStyle.Taster:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.Controller:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.Controller51:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.Controller50:
                    o = Application.Current.TryFindResource("CentralUnit50");
                    break;
                case UnitVisualStyle.ProXL:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.SimpleProxReader:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                case UnitVisualStyle.MultimediaProxReader:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
                // Reached for any number without a case, such as a value cast from an int, and it
                // gets the same fallback key as the listed styles above.
                default:
                    o = Application.Current.TryFindResource("UnknownDevice");
                    break;
            }

            // TryFindResource yields null when no resource has the key, so a missing entry reaches
            // the binding as null instead of throwing.
            return o;
        }


        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Conversion runs one way only, so a binding that pushes values back through this
            // converter throws here.
            throw new NotImplementedException();
        }
    }
}
