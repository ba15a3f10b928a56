/*
 * Formats a list of DataBaseRow objects as text, with one line per row and each column written as
 * name=value followed by a comma.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DaldaLia.M5.RaServerDataAccess.DbHelpers
{
    internal static class DbDump
    {
        /// <summary>
        /// A C# null is written as Null and a DBNull value as DbNull, so the two stay apart in the
        /// output. Every other value uses ToString. An empty list gives an empty string.
        /// </summary>
        public static string DbRowsToString(List<DataBaseRow> dataBaseRow)
        {
            var builder = new StringBuilder();
            foreach (var row in dataBaseRow)
            {
                foreach (var column in row.Columns)
                {
                    string value;
                    if (column.Value == null)
                    {
                        value = "Null";
                    }
                    else if (column.Value.GetType() == DBNull.Value.GetType())
                    {
                        value = "DbNull";
                    }
                    else
                    {
                        value = column.Value.ToString();
                    }

                    builder.Append(column.ColumnName + "=" + value + ",");
                }
                builder.Append(Environment.NewLine);
            }

            return builder.ToString();
        }
    }
}
