/*
 * Builds the fonts for each part of an attendance-list page from the list configuration. Header
 * rows and footer use Arial at their own configured sizes, while column headings and body text use
 * Times New Roman at the body size. Each call returns a new Font that the caller owns.
 */
using System.Drawing;
using DaldaLia.M5.AttendanceListsPrinter.Configuration;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    internal static class FontFactory
    {
        internal static Font CreateHeaderFont(ListConfiguration config)
        {
            return new Font("Arial", config.HeaderRow1.FontSize);
        }

        internal static Font CreateSecondaryHeaderFont(ListConfiguration config)
        {
            return new Font("Arial", config.HeaderRow2.FontSize);
        }

        internal static Font CreateColumnHeaderFont(ListConfiguration config)
        {
            // Column headings share the body size and differ from body text only in being bold.
            return new Font("Times New Roman", config.BodyFontSize, FontStyle.Bold);
        }

        internal static Font CreateBodyFont(ListConfiguration config)
        {
            return new Font("Times New Roman", config.BodyFontSize);
        }

        internal static Font CreateFooterFont(ListConfiguration config)
        {
            return new Font("Arial", config.Footer.FontSize);
        }
    }
}
