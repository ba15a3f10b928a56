/*
 * Reads and writes the flat option text stored with rows, where entries are separated by '¤' and
 * each entry has the form Name=Value. Also formats point lists as "x,y|x,y".
 */
using System;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

namespace DaldaLia.M5.RaServerDataAccess.OptionHelper
{
    using RaServerDataAccess.DbClasses;

    public static class OptionStringToList
    {
        public static ConfigurationOptionList ConvertOptionString(string options)
        {
            var list = new ConfigurationOptionList();
            // Empty segments, such as the one before a leading '¤', are skipped, so "¤A=1¤B=2"
            // gives A=1 and B=2. A segment with no '=' throws, and any text after a second '=' is
            // dropped.
            list.AddRange(
                options.Split(new[] { '¤' })
                .Where(option => option.Length > 0)
                .Select(option => option.Split(new[] { '=' }))
                .Select(x => new ConfigurationOption { Name = x[0], Value = x[1] })
                .ToList());

            return list;
        }

        public static string ConvertOptionToString(ConfigurationOptionList optionConfigurations)
        {
            var str = new StringBuilder();
            str.Append("¤");
            foreach (var options in optionConfigurations)
            {
                str.Append(options.Name);
                str.Append("=");
                str.Append(options.Value);
                str.Append("¤");
            }
            // Drops the trailing '¤', so [A=1, B=2] gives "¤A=1¤B=2". An empty list gives "",
            // because only the leading '¤' was appended and it is removed here.
            str.Remove(str.Length - 1, 1);

            return str.ToString();
        }

        public static string PointsToString(List<Point> points)
        {
            var str = new StringBuilder();
            foreach (var point in points)
            {
                str.Append(point.X.ToString(CultureInfo.InvariantCulture) + "," + point.Y.ToString(CultureInfo.InvariantCulture));
                str.Append("|");
            }

            var trimmedString = str.ToString();

            // Only a non-empty list leaves a trailing '|', so [(1,2),(3,4)] gives "1,2|3,4" and an
            // empty list gives "".
            if (trimmedString.LastIndexOf('|') > -1)
            {
                trimmedString = trimmedString.Remove(trimmedString.Length - 1, 1);
            }

            return trimmedString;
        }

    }

}
