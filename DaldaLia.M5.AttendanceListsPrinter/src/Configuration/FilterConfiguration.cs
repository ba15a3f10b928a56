/*
 * Reads one Filter XML element into the field to test and the values allowed for it;
 * TableConfiguration.Parse calls this once per Filters/Filter node.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class FilterConfiguration
    {
        internal FieldKey FilterField { get; private set; }
        internal List<string> AllowedValues { get; private set; }

        internal static FilterConfiguration Parse(XmlNode filterNode)
        {
            var parsedObject = new FilterConfiguration();

            // Check for filter
            var filterOnFieldAsString = filterNode.Attributes["Field"].Value;
            // Matching ignores case, so "attendanceareaname" still works; a name not in FieldKey
            // makes Enum.Parse throw ArgumentException.
            parsedObject.FilterField = (FieldKey)Enum.Parse(typeof(FieldKey), filterOnFieldAsString, true);

            // Check all other values
            parsedObject.AllowedValues = new List<string>();
            // Only direct Value children count, kept in document order with their text untrimmed;
            // a Filter without any gives an empty list.
            var valueNodes = filterNode.SelectNodes("Value");
            foreach (XmlNode valueNode in valueNodes)
            {
                parsedObject.AllowedValues.Add(valueNode.InnerText);
            }
            return parsedObject;
        }
    }
}
