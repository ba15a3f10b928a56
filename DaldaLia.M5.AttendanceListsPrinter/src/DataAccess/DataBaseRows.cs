/*
 * Holds one result row: DbHelper fills Columns with each field's name, position and raw value, and
 * ObjectMapper later matches them by name.
 */
using System;
using System.Collections.Generic;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    class DataBaseRow
    {
        public List<DataBaseColumn> Columns { get; set; }

        public DataBaseRow()
        {
            Columns = new List<DataBaseColumn>();
        }
    }

    class DataBaseColumn
    {
        public string ColumnName { get; set; }
        public int Index { get; set; }
        public Object Value { get; set; }
    }
}
