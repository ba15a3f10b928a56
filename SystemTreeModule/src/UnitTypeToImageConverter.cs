/*
 * Turns a UnitType value from SystemResources.Unit into a bitmap for one-way WPF bindings. Convert
 * passes the cast value to GetIconName, which returns a path relative to the Images folder, and
 * places that path in a pack URI for the SystemTreeModule assembly. No icon is cached, so each
 * conversion creates a new BitmapImage.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using static SystemResources.Unit;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Maps a UnitType to a 16x16 icon in the module's resources.
    /// </summary>
    public class UnitTypeToImageConverter : IValueConverter
    {
        /// <summary>
        /// The result depends only on value; targetType, parameter and culture are ignored. For
        /// example, ReLukas gives Readers/Lukas_16.png, so the URI ends in
        /// /SystemTreeModule;component/Images/Readers/Lukas_16.png.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a UnitType; null or another type throws on the cast instead of
            // returning null.
            return new BitmapImage(new Uri(String.Format(@"pack://application:,,,/SystemTreeModule;component/Images/{0}", GetIconName((UnitType)value))));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding that writes back through this converter reaches this exception, so every
            // binding that uses it must stay one-way.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Several related unit types share one icon, and the path is relative to the Images
        /// folder, for example DbIo/LS50_16.png for DbIoPb.
        /// </summary>
        private static string GetIconName(UnitType unitType)
        {
            // Every case returns a value, so stacked labels such as Timer and ElectronicTimer
            // share one path and no group falls through into the next.
            switch (unitType)
            {
                // DbIoNioPb has its own ELSNET50 icon. The plain DbIoNio maps to Dal50 further
                // down, and the Lukas, Ceska and Slovenska NIO variants each map elsewhere.
                case UnitType.DbIoNioPb:
                    // ELSNET50
                    return @"DbIo/ELSNET50_16.png";
                case UnitType.Timer:
                case UnitType.ElectronicTimer:
                    // (T)IM50
                    return @"Readers/Tim50_16.png";
                // DbIoPb and DbIoUc keep their icons in the DbIo folder, while DbIoR20Pb below
                // uses the Readers folder.
                case UnitType.DbIoPb:
                    // LS50
                    return @"DbIo/LS50_16.png";
                case UnitType.ReU1:
                    // VELE
                    return @"Readers/Vele_16.png";
                case UnitType.ReU3:
                    // VDOOR
                    return @"Readers/VDoor_16.png";
                // DbIoNioLukas is grouped with the reader ReLukas, so its icon comes from Readers
                // rather than DbIo.
                case UnitType.DbIoNioLukas:
                case UnitType.ReLukas:
                    // LUKAS
                    return @"Readers/Lukas_16.png";
                // Each Blue variant in this switch, ReKodBLue among them, shares the icon of its
                // base reader type.
                case UnitType.ReKod:
                case UnitType.ReKodBLue:
                    // KÓDOVKY
                    return @"Readers/CODE_16.png";
                case UnitType.ReMag:
                case UnitType.ReMagBlue:
                    // MAGKA
                    return @"Readers/MAGI_16.png";
                case UnitType.ReMag50:
                case UnitType.ReMag50Blue:
                    // MAG50
                    return @"Readers/MAG50D_16.png";
                case UnitType.DbIoUc:
                    // UC50
                    return @"DbIo/UC50_16.png";
                // Both the 50DK and DKM readers and their Blue variants resolve to one Prox50DK
                // icon.
                case UnitType.ReProx50DK:
                case UnitType.ReProxDKM:
                case UnitType.ReProx50DKBlue:
                case UnitType.ReProxDKMBlue:
                    // 50DK + DKM
                    return @"Readers/Prox50DK_16.png";
                case UnitType.ReDoorInList:
                    // Virtuální čtečka
                    return @"Readers/VirtI_16.png";
                // The Ble and Blue variants of the 52M hand reader use the same icon as the base
                // type.
                case UnitType.ReProx52MHand:
                case UnitType.ReProx52MHandBle:
                case UnitType.ReProx52MHandBlue:
                    //52M
                    return @"Readers/Prox52_16.png";
                case UnitType.ReProx53MHand:
                case UnitType.ReProxLcd53MHand:
                    // (LCD)53HM
                    return @"Readers/Prox53_16.png";
                case UnitType.ReProx54:
                    // 54
                    return @"Readers/Prox54_16.png";
                case UnitType.ReProx65:
                case UnitType.ReProxTouch65:
                    // 65
                    return @"Readers/Prox65_16.png";
                case UnitType.ReProx66:
                    // 66
                    return @"Readers/Prox66_16.png";
                case UnitType.DbIoR20Pb:
                    // R20
                    return @"Readers/R20_16.png";
                case UnitType.ReELS:
                    // ELS
                    return @"Readers/ELS_16.png";
                // ReBPL and RePL share the BPL59 icon.
                case UnitType.ReBPL:
                case UnitType.RePL:
                    // BPL59
                    return @"Readers/BPL59_16.png";
                case UnitType.ReLim:
                case UnitType.ReLimBlue:
                    // PA59D
                    return @"Readers/Pa59D_16.png";
                // Keypad and TCp readers share Pa59_16.png. ReLim above has a separate file,
                // Pa59D_16.png.
                case UnitType.ReKeypad:
                case UnitType.ReKeypadBlue:
                case UnitType.ReTCp:
                case UnitType.ReTCpBlue:
                    // PAD/TCP
                    return @"Readers/Pa59_16.png";
                case UnitType.ReTel:
                    // TEL50
                    return @"Readers/TEL50_16.png";
                // The file name here ends in _16_16 rather than _16 and must match the resource
                // exactly.
                case UnitType.ReAlarm:
                    // Alarm panel
                    return @"Readers/AlarmPanel_16_16.png";
                case UnitType.ReFinger:
                    // PAP571
                    return @"Readers/Pap57_16.png";
                case UnitType.ReInf51:
                case UnitType.ReInf52:
                    // INF50
                    return @"Readers/Inf50_16.png";
                // Six types share the DAL50 icon: DbIoNio and five reader or accessory types.
                case UnitType.DbIoNio:
                case UnitType.ReAccesory:
                case UnitType.ReAccesoryLukas:
                case UnitType.ReAce:
                case UnitType.ReIlu:
                case UnitType.ReIluRpa:
                    // DAL50
                    return @"Readers/Dal50_16.png";
                // DbIoDb and DbIoDbLi share Db50_16.png, while DbIoDbLiLCD12 gets its own Db50LI
                // icon.
                case UnitType.DbIoDb:
                case UnitType.DbIoDbLi:
                    // DB50
                    return @"DbIo/Db50_16.png";
                case UnitType.DbIoDbLiLCD12:
                    // DB50LI
                    return @"DbIo/Db50LI_16.png";
                case UnitType.DbIo502452:
                    // IO50-24-52
                    return @"DbIo/Io5022_16.png";
                // The Czech and Slovak NIO variants resolve to one NIO icon in the DbIo folder.
                case UnitType.DbIoNioCeska:
                case UnitType.DbIoNioSlovenska:
                    // NIO
                    return @"DbIo/NIO_16.png";
                case UnitType.DbIoDbS:
                    // DB50S
                    return @"DbIo/Db50S_16.png";
                // The antenna versions of the KH and KI readers share the Prox50K icon with their
                // plain forms.
                case UnitType.ReProx50KH:
                case UnitType.ReProx50KI:
                case UnitType.ReProx50KHAntenna:
                case UnitType.ReProx50KIAntenna:
                    // PROX 50K
                    return @"Readers/Prox50K_16.png";
                case UnitType.DbIoDbSL:
                    // DB50SL
                    return @"DbIo/Db50SL_16.png";
                // All three 508 variants, touch and white touch included, use one icon.
                case UnitType.ReReader508:
                case UnitType.ReReader508Touch:
                case UnitType.ReReader508TouchWhite:
                    // 508
                    return @"Readers/508_16.png";
                case UnitType.ReReader509:
                    // 509
                    return @"Readers/READER509_16.png";
                // MapR509 has an icon separate from ReReader509's READER509_16.png.
                case UnitType.ReMapR509:
                    //MAPR509
                    return @"Readers/MapR509_16.png";
                case UnitType.ReInf50Easy:
                    //Inf50EASY
                    return @"Readers/Inf50Easy_16.png";
                // Uses the same icon as ReInf50Easy.
                case UnitType.ReInf50EasyLogo:
                    //Inf50EASY_LOGO
                    return @"Readers/Inf50Easy_16.png";
                // Any unit type not listed, including new enum values, falls back to the unknown
                // unit icon, so a missing case shows no error.
                default:
                    return @"Readers/UnknownUnit_16.png";
            }
        }
    }
}
