/*
 * Extends a list of named configuration options with lookups that match a name case-insensitively,
 * take the first match, and turn its string Value into a typed result. When no option matches,
 * they fall back to a supplied default. The non-generic lookup converts by the default's runtime
 * type. The generic one parses comma- and pipe-separated formats into points and property objects.
 */
namespace DaldaLia.M5.RaServerDataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using BusinessObjects;
    using DbClasses;

    public class ConfigurationOptionList : List<ConfigurationOption>
    {
        public object FindValue(string valueToFind, object defaultValue)
        {
            var value = Find(x => x.Name.Equals(valueToFind, StringComparison.OrdinalIgnoreCase));

            if (value == null)
            {
                return defaultValue;
            }

            // The default's runtime type picks the conversion, e.g. a default of 0 turns a stored
            // "15" into the int 15; the default must therefore be non-null whenever the option
            // exists.
            return Convert.ChangeType(value.Value, defaultValue.GetType());
        }

        public object FindValue<T>(string valueToFind, string defaultValue)
        {
            var value = Find(x => x.Name.Equals(valueToFind, StringComparison.OrdinalIgnoreCase));

            if (typeof(T) == typeof(List<Point>))
            {
                if (value == null)
                {
                    return new List<Point>();
                }

                // A stored "1,2|3,4" yields two points, (1,2) and (3,4); a missing option yields
                // an empty list and defaultValue is ignored.
                return
                    value.Value.Split('|')
                        .Select(point => new Point(int.Parse(point.Split(',')[0]), int.Parse(point.Split(',')[1])))
                        .ToList();
            }

            if (typeof(T) == typeof(Point))
            {
                if (value == null)
                {
                    return new Point(Convert.ToInt32(defaultValue.Split(',')[0]),
                                     Convert.ToInt32(defaultValue.Split(',')[1]));
                }

                return new Point(Convert.ToInt32(value.Value.Split(',')[0]),
                                 Convert.ToInt32(value.Value.Split(',')[1]));
            }

            if (typeof(T) == typeof(BoolProperty))
            {
                if (value == null)
                {
                    return new BoolProperty(Convert.ToBoolean(defaultValue));
                }

                return new BoolProperty(Convert.ToBoolean(value.Value));
            }


            if (typeof(T) == typeof(BoolWithAccessLevelProperty))
            {
                // The stored value and the default both use "switch,level"; "true" alone keeps
                // level 0, while "true,3" gives level 3.
                var valueSource = value == null ? defaultValue.Split(',') : value.Value.Split(',');
                var valueSwitch = Convert.ToBoolean(valueSource[0]);

                var valueLevel = 0;
                if(valueSource.Length > 1)
                    valueLevel = Convert.ToInt32(valueSource[1]);

                return new BoolWithAccessLevelProperty(valueSwitch, valueLevel);
            }

            if (typeof (T) == typeof (BoolWithTimeSpanProperty))
            {
                var valueSource = value == null ? defaultValue.Split(',') : value.Value.Split(',');
                var valueSwitch = Convert.ToBoolean(valueSource[0]);
                // The seconds field is required, while confirm and delay are optional: "true,30"
                // gives confirm false and delay 0, and "true,30,true,5" sets both.
                var valueSeconds = Convert.ToInt32(valueSource[1]);

                var valueConfirm = false;
                if (valueSource.Length > 2)
                    valueConfirm = Convert.ToBoolean(valueSource[2]);

                var valueDelay = 0;
                if (valueSource.Length > 3)
                    valueDelay = Convert.ToInt32(valueSource[3]);


                return new BoolWithTimeSpanProperty(valueSwitch, valueSeconds, valueConfirm, valueDelay);
            }

            throw new NotImplementedException("The type " + typeof(T) + " is not implemented.");
        }
    }
}
