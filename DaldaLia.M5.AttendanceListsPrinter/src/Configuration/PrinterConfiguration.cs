/*
 * Reads the printer name and page orientation from a Printer element's attributes into a new
 * settings object.
 */
using System;
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    public class PrinterConfiguration
    {
        private PrinterConfiguration()
        {
        }

        public string PrinterName { get; set; }
        public bool IsLandscape { get; set; }

        internal static PrinterConfiguration Parse(XmlNode printerNode)
        {
            if(printerNode == null)
            {
                throw new ArgumentException("node");
            }

            if(printerNode.Attributes == null)
            {
                throw new Exception("Missing attributes on server node");
            }

            // Orientation is compared against "Landscape" ignoring case, so any other value, such
            // as "Portrait", gives IsLandscape false. A missing attribute throws a
            // NullReferenceException instead.
            return new PrinterConfiguration
            {
                PrinterName = printerNode.Attributes["Name"].Value,
                IsLandscape = printerNode.Attributes["Orientation"].Value.Equals("Landscape", StringComparison.InvariantCultureIgnoreCase),            
            };
        }
    }
}
