/*
 * Serializable definition of a named scenario. It holds identity fields, a shortcut key, lists of
 * door, alarm section, alarm area and attendance area ids, a command name and a confirmation flag.
 * Ordering by Name through IComparable lets an ObservableCollection of scenarios use
 * RControlExtensions.Sort.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Input;

namespace DaldaLia.M5.RControl
{
    public class Scenario : IComparable
    {
        public Scenario()
        {
            // Starting with empty lists means a scenario built in code, or one deserialized
            // without some of these elements, has empty lists rather than null.
            AlarmAreaIds = new List<int>();
            AlarmSectionIds = new List<int>();
            DoorIds = new List<int>();
            AttendanceAreaIds = new List<int>();
        }

        [XmlElement("guid")]
        public string Guid { get; set; }

        [XmlElement("systemName")]
        public string SystemName { get; set; }

        [XmlElement("userName")]
        public string UserName { get; set; }

        [XmlElement("serverLocation")]
        public string ServerLocation { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("shortcutKey")]
        public Key ShortcutKey { get; set; }

        /// <summary>
        /// XmlElement on a List makes XmlSerializer write each id as its own repeated doorIds
        /// element, with no wrapper element.
        /// </summary>
        [XmlElement("doorIds")]
        public List<int> DoorIds { get; set; }

        [XmlElement("alarmSectionIds")]
        public List<int> AlarmSectionIds { get; set; }

        [XmlElement("alarmAreaIds")]
        public List<int> AlarmAreaIds { get; set; }

        [XmlElement("attendanceAreaIds")]
        public List<int> AttendanceAreaIds { get; set; }  

        [XmlElement("commandName")]
        public string CommandName { get; set; }

        [XmlElement("showConfirmation")]
        public bool ShowConfirmation { get; set; }
        
        #region IComparable Members
        /// <summary>
        /// Names compare ordinally, ignoring case, so "alpha" and "Alpha" rank equal; a null name
        /// sorts before any other, and any non-Scenario argument compares as equal.
        /// </summary>
        public int CompareTo(object o)
        {
            if (o is Scenario)
            {
                Scenario comparedItem = (Scenario)o;
                return string.Compare(Name, comparedItem.Name, StringComparison.OrdinalIgnoreCase);
            }
            return 0;
        }
        #endregion
    }
}
