/*
 * One table row: its cell texts in column order plus its group value, with Columns starting empty.
 */
using System.Collections.Generic;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    public class TableRow
    {
        public List<string> Columns { get; set; }
        public string GroupValue { get; set; }

        public TableRow()
        {
            Columns = new List<string>();
        }
    }
}
