/*
 * Orders table rows by the configured sort fields in turn. Each field is mapped to a column index
 * and the two rows' cells are compared ordinally. The first field that differs decides the order,
 * reversed for descending fields. Fields with no matching column are skipped, and rows equal on
 * every field compare equal. A null row sorts before any non-null row.
 */
using System.Collections.Generic;
using DaldaLia.M5.AttendanceListsPrinter.Configuration;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    internal class TableRowComparer : IComparer<TableRow>
    {
        private const int IsEqual = 0;
        private const int YIsGreater = -1;
        private const int XIsGreater = 1;
        private readonly ListConfiguration _listConfiguration;

        public TableRowComparer(ListConfiguration listConfiguration)
        {
            _listConfiguration = listConfiguration;
        }

        public int Compare(TableRow x, TableRow y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    // If x is null and y is null, they're equal. 
                    return IsEqual;
                }
                return YIsGreater;
            }

            // If x is not null and y is null, x is greater.
            if (y == null)
            {
                return XIsGreater;
            }
            foreach (SortConfiguration sortConfiguration in _listConfiguration.Table.SortConfigurations)
            {
                int sortColumnIndex;
                if (!_listConfiguration.TryGetColumnIndexFromFieldKey(sortConfiguration.SortField, out sortColumnIndex))
                {
                    continue;
                }

                // Ordinal comparison ignores culture and goes by character code, so "Z" sorts
                // before "a" and a null cell sorts before any string.
                int retval = string.CompareOrdinal(x.Columns[sortColumnIndex], y.Columns[sortColumnIndex]);

                if (retval != IsEqual)
                {
                    // CompareOrdinal can return any magnitude; for example, 3 becomes -3 when
                    // descending.
                    return sortConfiguration.Ascending ? retval : InvertResult(retval);
                }
            }

            return IsEqual;
        }

        private static int InvertResult(int result)
        {
            return result*-1;
        }
    }
}
