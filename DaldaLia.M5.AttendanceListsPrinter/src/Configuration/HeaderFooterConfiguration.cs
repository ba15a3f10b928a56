/*
 * Builds a header or footer description from an XML node's Text and FontSize attributes; the
 * constructor is private, so only Parse can create one.
 */
using System;
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class HeaderFooterConfiguration
    {
        private HeaderFooterConfiguration() { }

        public string Text { get; private set; }
        public int FontSize { get; private set; }

        internal static HeaderFooterConfiguration Parse(XmlNode node)
        {
            if (node == null) throw new ArgumentException("node");

            if (node.Attributes == null) throw new Exception("Missing attributes on header/footer node");
            // Int32.Parse throws FormatException on a non-numeric FontSize, and a missing
            // attribute throws when Value is read on it.
            return new HeaderFooterConfiguration()
            {
                Text = node.Attributes["Text"].Value,
                FontSize = Int32.Parse(node.Attributes["FontSize"].Value)
            };
        }
    }
}
