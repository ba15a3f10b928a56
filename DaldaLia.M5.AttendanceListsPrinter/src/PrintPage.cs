/*
 * Draws one page of a table onto a Graphics, stacking blocks downward from the top of the
 * printable area with a running y cursor. Callers print the header, then the column headings, then
 * rows until IsAtEndOfPage, then the footer. Each of these draws at the cursor and advances it by
 * the measured height plus a gap. The error text and footer are instead placed from the bottom of
 * the area, and printing the footer moves the cursor past the page so nothing more fits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    internal class PrintPage
    {
        /// <summary>
        /// Top of the next block to draw, in page units; it starts at the printable area's top and
        /// only grows.
        /// </summary>
        private float _yLocationOnPaper;
        private readonly RectangleF _printableArea;
        private readonly Graphics _graphics;
        /// <summary>
        /// With the extra 40 in IsAtEndOfPage, rows stop once the cursor is within 80 units of the
        /// bottom.
        /// </summary>
        private const float FooterHeight = 40;

        public PrintPage(Graphics g, RectangleF printableArea)
        {
            _graphics = g;
            _printableArea = printableArea;
            _yLocationOnPaper = printableArea.Y;
        }

        /// <summary>
        /// Widths are matched to headings by index, so pageSpecificColumnWidths needs at least one
        /// entry and at least as many as columnHeaders.
        /// </summary>
        public void PrintTableHeader(Font columnHeaderFont, List<string> columnHeaders, List<SizeF> pageSpecificColumnWidths)
        {
            float xLocationOnPaper = _printableArea.X;
            // Starting from the first column's measured height keeps the row at least that tall
            // even when every heading fits on one line.
            float rowHeight = pageSpecificColumnWidths[0].Height;

            for (int col = 0; col < columnHeaders.Count; col++)
            {
                string columnText = columnHeaders[col];

                SizeF columnWidth = pageSpecificColumnWidths[col];

                // The copy keeps the area's full height, so long text can wrap downward; only X, Y
                // and width change per column.
                RectangleF printBounds = _printableArea;
                printBounds.X = xLocationOnPaper;
                printBounds.Y = _yLocationOnPaper;
                printBounds.Width = columnWidth.Width;

                _graphics.DrawString(columnText, columnHeaderFont, Brushes.Black, printBounds);

                // Example: headings wrapping to heights 18, 36 and 18 give a row height of 36, and
                // the cursor then moves 40.
                rowHeight = Math.Max(rowHeight, GetWrappedRowHeight(columnHeaderFont, printBounds, columnText));
                xLocationOnPaper += columnWidth.Width;
            }

            _yLocationOnPaper += rowHeight + 4;
        }

        private float GetWrappedRowHeight(Font font, RectangleF printBounds, string columnText)
        {
            // Measuring inside the same width used for drawing gives the wrapped height, not the
            // single-line height.
            return _graphics.MeasureString(columnText, font, new SizeF(printBounds.Width, printBounds.Height)).Height;
        }

        public bool IsAtEndOfPage()
        {
            // Example: with the bottom at 1000, this turns true once the cursor passes 920. The
            // check is made before a row is drawn, so that row's own height is not considered.
            return _yLocationOnPaper > (_printableArea.Bottom - (FooterHeight + 40));
        }

        /// <summary>
        /// Each of the two centered title lines gets a band as tall as its measured text; the gaps
        /// after them are 10 and 30.
        /// </summary>
        public void PrintHeader(Font headerFont, string headerRow1, Font headerFont2, string headerRow2)
        {
            RectangleF headerTextBounds = _printableArea;
            headerTextBounds.Y = _yLocationOnPaper;
            // Measured without a width limit, so the band fits the text as laid out on one line.
            headerTextBounds.Height = _graphics.MeasureString(headerRow1, headerFont).Height;
            _graphics.DrawString(headerRow1, headerFont, Brushes.Black, headerTextBounds, CreateCenteredStringFormat());

            _yLocationOnPaper = _yLocationOnPaper + headerTextBounds.Height + 10;

            headerTextBounds.Y = _yLocationOnPaper;
            headerTextBounds.Height = _graphics.MeasureString(headerRow2, headerFont2).Height;
            _graphics.DrawString(headerRow2, headerFont2, Brushes.Black, headerTextBounds, CreateCenteredStringFormat());

            _yLocationOnPaper = _yLocationOnPaper + headerTextBounds.Height + 30;
        }

        /// <summary>
        /// Column i takes tableRow.Columns[i], so the row needs at least as many cells as
        /// columnWidths has entries; extra cells are not drawn.
        /// </summary>
        public void PrintRow(Font bodyFont, IList<SizeF> columnWidths, TableRow tableRow)
        {
            float xLocationOnPaper = _printableArea.X;
            float rowHeight = columnWidths[0].Height;

            for (int col = 0; col < columnWidths.Count; col++)
            {
                string columnText = tableRow.Columns[col];

                SizeF thisColumnWidth = columnWidths[col];

                RectangleF printBounds = _printableArea;
                printBounds.X = xLocationOnPaper;
                printBounds.Y = _yLocationOnPaper;
                printBounds.Width = thisColumnWidth.Width;

                _graphics.DrawString(columnText, bodyFont, Brushes.Black, printBounds);

                float width = printBounds.Width;
                float height = printBounds.Height;
                var boundsSize = new SizeF(width, height);
                // Example: a cell that wraps to three 15-high lines in its column makes the row 45
                // high, and the cursor moves 49.
                var measuredSize = _graphics.MeasureString(columnText, bodyFont, boundsSize);
                rowHeight = Math.Max(rowHeight, measuredSize.Height);
                xLocationOnPaper += thisColumnWidth.Width;
            }
            _yLocationOnPaper = _yLocationOnPaper + rowHeight + 4;
        }

        /// <summary>
        /// Placed at the area's bottom regardless of the cursor, and the cursor is left unchanged,
        /// so rows are still drawn above it.
        /// </summary>
        public void PrintError(Font font, string errorMessage)
        {
            RectangleF errorTextBounds = _printableArea;
            errorTextBounds.Height = _graphics.MeasureString(errorMessage, font).Height;
            errorTextBounds.Y = _printableArea.Bottom - errorTextBounds.Height;
            _graphics.DrawString(errorMessage, font, Brushes.Black, errorTextBounds);
        }

        /// <summary>
        /// The page text is centered and the date and time right-aligned in one shared band. The
        /// band sits 20 units lower than a flush fit, reaching into the bottom margin.
        /// </summary>
        public void PrintFooter(Font footerFont, string pageNumberText, DateTime printDate)
        {
            // Short date and time formats follow the current culture.
            string printDateAndTime = $"{printDate.ToShortDateString()} {printDate.ToShortTimeString()}";
            const float additionalSpacingBeforeFooter = 20;
            RectangleF footerTextBounds = _printableArea;
            footerTextBounds.Height = _graphics.MeasureString(pageNumberText, footerFont).Height;
            footerTextBounds.Y = _printableArea.Bottom - footerTextBounds.Height + additionalSpacingBeforeFooter;

            // Print page number
            _graphics.DrawString(pageNumberText, footerFont, Brushes.Black, footerTextBounds,
                                 CreateCenteredStringFormat());

            // Print date/time

            _graphics.DrawString(printDateAndTime, footerFont, Brushes.Black, footerTextBounds,
                                 CreateRightAdjustedStringFormat());

            // Pushing the cursor a full area height down makes IsAtEndOfPage true for the rest of
            // this page.
            _yLocationOnPaper += _printableArea.Height;
        }

        internal void AddSpacing(int spacing)
        {
            _yLocationOnPaper += spacing;
        }

        private static StringFormat CreateCenteredStringFormat()
        {
            return new StringFormat
                   {
                       Alignment = StringAlignment.Center,
                       LineAlignment = StringAlignment.Center
                   };
        }

        private static StringFormat CreateLeftAdjustedStringFormat()
        {
            return new StringFormat
                   {
                       Alignment = StringAlignment.Near,
                       LineAlignment = StringAlignment.Near
                   };
        }

        private static StringFormat CreateRightAdjustedStringFormat()
        {
            // Far on both axes puts the text at the right end and bottom of the band.
            return new StringFormat
                   {
                       Alignment = StringAlignment.Far,
                       LineAlignment = StringAlignment.Far
                   };
        }
    }
}
