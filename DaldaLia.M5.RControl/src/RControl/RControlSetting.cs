/*
 * Per-user settings serialized with XmlSerializer under the element names in the attributes. Only
 * DarkThemeOn raises change notification; the others are plain auto-properties.
 */
using System.Xml.Serialization;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RControl
{
    public class RControlSetting : NotificationObject
    {
        public RControlSetting()
        {
            // -1 means no start drawing and matches the "none" entry in the menu. XmlSerializer
            // runs this constructor, so -1 remains when the element is absent.
            SelectedDrawingId = -1;
        }

        [XmlElement("guid")]
        public string Guid { get; set; }

        [XmlElement("systemName")]
        public string SystemName { get; set; }

        [XmlElement("userName")]
        public string UserName { get; set; }

        [XmlElement("serverLocation")]
        public string ServerLocation { get; set; }

        #region repeated Settings

        private bool _darkThemeOn;
        [XmlElement("darkThemeOn")]
        public bool DarkThemeOn
        {
            get 
            {
                return _darkThemeOn;
            }
            set
            {
                if (_darkThemeOn == value) return;
                _darkThemeOn = value;
                RaisePropertyChanged(() => DarkThemeOn);
            }
        }

        [XmlElement("lightAlarmWarningOn")]
        public bool LightAlarmWarningOn { get; set; }

        [XmlElement("soundAlarmWarningOn")]
        public bool SoundAlarmWarningOn { get; set; }

        [XmlElement("selectedDrawingId")]
        public int SelectedDrawingId { get; set; }      

        #endregion
    }
}
