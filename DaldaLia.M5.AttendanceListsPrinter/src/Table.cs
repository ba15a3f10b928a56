/*
 * Holds one table's headings, rows, group value and optional error, and works out column widths
 * for printing. Widths are measured once with the body font: each column is as wide as its widest
 * heading or cell plus 15, but never under 70. Per page, the widths are scaled down in proportion
 * when their total exceeds the printable width. The height of each SizeF keeps the tallest text
 * measured in that column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    public class Table
    {
        public bool IsGrouped { get; set; }
        public string GroupValue { get; set; }
        public List<TableRow> TableRows { get; private set; }
        public List<SizeF> ColumnWidths { get; private set; }
        public List<string> ColumnHeaders { get; private set; }

        /// <summary>
        /// The zero height means only the width floor applies.
        /// </summary>
        private static readonly SizeF MinColumnSize = new SizeF(70, 0);

        public Table()
        {
            TableRows = new List<TableRow>();
            ColumnHeaders = new List<string>();
            ColumnWidths = null;
        }

        public Table(IEnumerable<string> columnHeaders)
        {
            TableRows = new List<TableRow>();
            ColumnHeaders = new List<string>(columnHeaders);
            ColumnWidths = null;
        }

        public bool IsColumnWidthsCalculated
        {
            get { return ColumnWidths != null; }
        }

        /// <summary>
        /// Cells index ColumnWidths by position, so no row may have more cells than there are
        /// headings. Example: a heading measuring 40 becomes 55 and is raised to 70; a cell
        /// measuring 90 then widens the column to 105.
        /// </summary>
        internal void CalculateColumnWidths(Graphics g, Font font)
        {
            ColumnWidths = new List<SizeF>();

            for (int i = 0; i < ColumnHeaders.Count; i++)
            {
                SizeF size = g.MeasureString(ColumnHeaders[i], font);
                size = AddXSpacing(size);
                ColumnWidths.Add(MaxSize(size, MinColumnSize));
            }

            foreach (TableRow row in TableRows)
            {
                for (int i = 0; i < row.Columns.Count; i++)
                {
                    SizeF size = g.MeasureString(row.Columns[i], font);
                    size = AddXSpacing(size);
                    ColumnWidths[i] = MaxSize(size, ColumnWidths[i]);
                }
            }
        }

        internal List<SizeF> FitColumnWidthsToPage(RectangleF printableArea, Graphics g, Font bodyFont)
        {
            // Widths are computed on first use and then reused from the cache.
            if (!IsColumnWidthsCalculated)
            {
                CalculateColumnWidths(g, bodyFont);
            }

            // Example: an area of 600 and a total of 800 give a scale of 0.75, so a column of 200
            // becomes 150. With no columns, the total is 0, the scale is infinite, and the empty
            // list comes back.
            float scale = printableArea.Width/TotalTableWidth;
            if (scale >= 1)
            {
                return ColumnWidths;
            }

            // The copy leaves the cached full widths unscaled for later pages.
            var newColumnWidths = new List<SizeF>(ColumnWidths);
            for (int i = 0; i < ColumnWidths.Count; i++)
            {
                newColumnWidths[i] = new SizeF(ColumnWidths[i].Width*scale, ColumnWidths[i].Height);
            }

            return newColumnWidths;
        }

        private float TotalTableWidth
        {
            get
            {
                float total = 0;
                foreach (SizeF columnWidth in ColumnWidths)
                {
                    total += columnWidth.Width;
                }
                return total;
            }
        }

        private static SizeF AddXSpacing(SizeF size)
        {
            return new SizeF(size.Width + 15, size.Height);
        }

        private static SizeF MaxSize(SizeF size1, SizeF size2)
        {
            return new SizeF(Math.Max(size1.Width, size2.Width), Math.Max(size1.Height, size2.Height));
        }

        internal void SetError(string errorMessage)
        {
            IsError = true;
            ErrorMessage = errorMessage;
        }

        public bool IsError
        {
            get;
            private set;
        }

        public string ErrorMessage
        {
            get; 
            private set;
        }
    }
}
