/*
 * Builds the layout of one printed table from a Table XML node. Parse reads the child elements
 * Grouping, Sorting/Sort, Filters/Filter and Columns/Column in that order, passing each node to
 * its parser, and derives IsPrintAllAreas last, from the parsed filters. Setters are private, so
 * the object does not change after Parse returns. Each Column element becomes a
 * ColumnConfiguration holding a field and its header text.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class TableConfiguration
    {
        /// <summary>
        /// Set only when grouping is enabled; otherwise it keeps the default FieldKey value, so
        /// read it only after checking GroupingIsEnabled.
        /// </summary>
        public FieldKey GroupOnField { get; private set;  }
        public List<SortConfiguration> SortConfigurations { get; private set; }
        public List<FilterConfiguration> Filters { get; private set; }
        public bool GroupingIsEnabled { get; private set; }
        public bool IsPrintAllAreas { get; private set; }

        public List<ColumnConfiguration> Columns { get; private set; }

        internal static TableConfiguration Parse(XmlNode tableNode)
        {
            var parsedObject = new TableConfiguration();

            // Check for grouping
            var groupingNode = tableNode.SelectSingleNode("Grouping");
            // The Grouping element is required: without it SelectSingleNode returns null and this
            // line throws; IsEnabled must be "true" or "false", ignoring case, as Boolean.Parse
            // demands.
            parsedObject.GroupingIsEnabled = Boolean.Parse(groupingNode.Attributes["IsEnabled"].Value);
            if (parsedObject.GroupingIsEnabled)
            {
                var groupOnFieldAsString = groupingNode.Attributes["GroupOnField"].Value;
                parsedObject.GroupOnField = (FieldKey)Enum.Parse(typeof(FieldKey), groupOnFieldAsString, true);
            }

            // Check for sorting
            var sortNodes = tableNode.SelectNodes("Sorting/Sort");
            parsedObject.SortConfigurations = ParseSortConfiguration(sortNodes);

            // Check Filters
            var filterNodes = tableNode.SelectNodes("Filters/Filter");
            // SelectNodes returns an empty list when nothing matches, so a table without sorts,
            // filters or columns gets empty lists, not null.
            parsedObject.Filters = ParseFilterConfiguration(filterNodes);

            // Check for columns
            var columnNodes = tableNode.SelectNodes("Columns/Column");
            parsedObject.Columns = ParseColumns(columnNodes);

            // Must run after Filters is filled; true exactly when no filter targets
            // AttendanceAreaName, e.g. two filters on other fields still give true.
            parsedObject.IsPrintAllAreas = parsedObject.GetAttendanceAreaFilter() == null;

            return parsedObject;
        }

        /// <summary>
        /// Returns the first filter on AttendanceAreaName, or null when there is none; any later
        /// filter on that field is never returned.
        /// </summary>
        internal FilterConfiguration GetAttendanceAreaFilter()
        {
            foreach (var fc in Filters)
            {
                if (fc.FilterField == FieldKey.AttendanceAreaName)
                {
                    return fc;
                }
            }
            return null;
        }

        private static List<SortConfiguration> ParseSortConfiguration(XmlNodeList sortNodes)
        {
            var sortConfiguration = new List<SortConfiguration>();
            foreach (XmlNode sortNode in sortNodes)
            {
                sortConfiguration.Add(SortConfiguration.Parse(sortNode));
            }
            return sortConfiguration;
        }

        private static List<FilterConfiguration> ParseFilterConfiguration(XmlNodeList filterNodes)
        {
            var filterConfigurations = new List<FilterConfiguration>();
            foreach (XmlNode node in filterNodes)
            {
                var filterConfiguration = FilterConfiguration.Parse(node);
                filterConfigurations.Add(filterConfiguration);
            }
            return filterConfigurations;
        }

        private static List<ColumnConfiguration> ParseColumns(System.Collections.IEnumerable columnNodes)
        {
            var columnConfigs = new List<ColumnConfiguration>();
            foreach (XmlNode columnNode in columnNodes)
            {
                var fieldKeyAsString = columnNode.Attributes["Field"].Value;
                // Field names match FieldKey ignoring case and an unknown one throws; columns keep
                // the order they have in the XML.
                var fieldKey = (FieldKey)Enum.Parse(typeof(FieldKey), fieldKeyAsString, true);
                var headerName = columnNode.Attributes["Header"].Value;
                columnConfigs.Add(new ColumnConfiguration(fieldKey, headerName));
            }

            return columnConfigs;
        }

      
    }

    class ColumnConfiguration
    {
        public FieldKey Field { get; private set;  }
        public string Header { get; private set; }

        public ColumnConfiguration(FieldKey field, string header)
        {
            Field = field;
            Header = header;
        }
    }
}
