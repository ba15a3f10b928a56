using System.Collections.Generic;
using System.Xml.Serialization;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Root of RControlSettings.xml: the settings of every user, system and server.
    /// </summary>
    [XmlRoot("rControlSettings")]
    public class RControlSettingsList
    {
        [XmlElement("setting")]
        public List<RControlSetting> Items { get; set; }
    }

    /// <summary>
    /// Root of RControlScenarios.xml: the scenarios of every user, system and server.
    /// </summary>
    [XmlRoot("scenarios")]
    public class ScenarioList
    {
        [XmlElement("scenario")]
        public List<Scenario> Items { get; set; }
    }
}
