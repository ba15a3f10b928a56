/*
 * Reads the sort field and direction from an element's attributes.
 */
using System;
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class SortConfiguration
    {
        private SortConfiguration()
        {
        }

        public FieldKey SortField { get; private set; }
        public bool Ascending { get; private set; }

        public static SortConfiguration Parse(XmlNode node)
        {
            // The node is not null-checked, so a null node fails on this line with a
            // NullReferenceException.
            if (node.Attributes == null)
            {
                throw new Exception("Missing attributes in sort configuration node");
            }

            // Field is matched to FieldKey names ignoring case, so "lastname" gives LastName and
            // an unknown name throws an ArgumentException. Any Direction other than "Ascending"
            // sets Ascending to false.
            return new SortConfiguration
            {
                SortField = (FieldKey)Enum.Parse(typeof(FieldKey), node.Attributes["Field"].Value, ignoreCase: true),
                Ascending = node.Attributes["Direction"].Value.Equals("Ascending", StringComparison.InvariantCultureIgnoreCase),
            };
        }
    }
}
