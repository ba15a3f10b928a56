/*
 * Builds one list's settings from an XML element by handing each named child element to its own
 * parser. It also maps a field key to the table column that shows that field. Children are looked
 * up by name, so their order inside the element does not matter.
 */
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class ListConfiguration
    {
        public PrinterConfiguration Printer;

        private ListConfiguration()
        {
        }

        public HeaderFooterConfiguration HeaderRow1 { get; private set; }
        public HeaderFooterConfiguration HeaderRow2{ get; private set; }
        public int BodyFontSize { get; private set; }
        public TableConfiguration Table { get; private set; }
        public HeaderFooterConfiguration Footer { get; private set; }

        internal static ListConfiguration Parse(XmlNode node)
        {
            var retval = new ListConfiguration();

            //Printer settings
            var printerNode = node.SelectSingleNode("Printer");
            retval.Printer = PrinterConfiguration.Parse(printerNode);

            //HeaderRow1
            var headerRow1Node = node.SelectSingleNode("HeaderRow1");
            retval.HeaderRow1 = HeaderFooterConfiguration.Parse(headerRow1Node);

            //HeaderRow2
            var headerRow2Node = node.SelectSingleNode("HeaderRow2");
            retval.HeaderRow2 = HeaderFooterConfiguration.Parse(headerRow2Node);

            //Body
            var bodyNode = node.SelectSingleNode("Body");
            // SelectSingleNode returns null for an absent child, so a missing Body element or
            // FontSize attribute ends in a NullReferenceException, and a non-integer value throws
            // a FormatException.
            retval.BodyFontSize = int.Parse(bodyNode.Attributes["FontSize"].Value);

            //Footer
            var footerNode = node.SelectSingleNode("Footer");
            retval.Footer = HeaderFooterConfiguration.Parse(footerNode);

            //Table
            var tableNode = node.SelectSingleNode("Table");
            retval.Table = TableConfiguration.Parse(tableNode);

            return retval;
        }

        /// <summary>
        /// Scans the columns in order and reports the first whose Field equals the key, so with
        /// columns [LastName, FirstName] and FirstName it yields 1 and true. With no match it
        /// yields 0 and false, so the index means something only when the result is true.
        /// </summary>
        internal bool TryGetColumnIndexFromFieldKey(FieldKey field, out int columnIndex)
        {
            for(int i = 0; i < Table.Columns.Count; i++)
            {
                if(Table.Columns[i].Field == field)
                {
                    columnIndex = i;
                    return true;
                }
            }

            columnIndex = 0;
            return false;
        }
    }
}
