/*
 * Binds the settings menu to the shared RControlSetting held by Rvm. Each property setter ignores
 * an unchanged value, writes the new value into Rvm.MySetting, raises change notification and then
 * calls Rvm.SaveRControlSettings, so every change is persisted at once. StartDrawingItem wraps a
 * DrawingModel for the start-drawing combo box, which displays it through ToString.
 */
using System.Windows;
using MahApps.Metro;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RControl
{
    public class StartDrawingItem
    {
        internal DaldaLia.M5.RcardModel.DrawingModel Drawing { get; private set; }
        public StartDrawingItem(DaldaLia.M5.RcardModel.DrawingModel drawing)
        {
            Drawing = drawing;
        }

        /// <summary>
        /// The combo box shows the plain object's ToString, so the drawing's Name is what appears
        /// in the list.
        /// </summary>
        public override string ToString()
        {
            return Drawing.Name;
        }
    }

    public class MenuControlViewModel : NotificationObject
    {
        /// <summary>
        /// These backing fields start false and are not read from MySetting; a setter call with
        /// false is therefore skipped until the field has been set true.
        /// </summary>
        private bool _enableLightAlarm;
        private bool _enableSoundAlarm;
        private bool _enableDarkTheme;
        private StartDrawingItem _selectedStartDrawing;

        public RcontrolViewModel Rvm { get; private set; }

        public StartDrawingItem SelectedStartDrawing
        {
            get
            {
                return _selectedStartDrawing;
            }
            set
            {
                // A null selection, such as when the list is cleared, leaves the saved drawing id
                // unchanged.
                if (value == null) return;
                // This is a reference comparison, because StartDrawingItem does not override
                // Equals, so a new wrapper for the same drawing counts as a change and is saved
                // again.
                if (_selectedStartDrawing == value) return;
                _selectedStartDrawing = value;
                Rvm.MySetting.SelectedDrawingId = _selectedStartDrawing.Drawing.Id;
                RaisePropertyChanged(() => SelectedStartDrawing);
                Rvm.SaveRControlSettings();
            }
        }

        public bool EnableLightAlarm
        {
            get 
            {
                return _enableLightAlarm;
            }

            set
            {
                if (_enableLightAlarm == value) return;
                _enableLightAlarm = value;
                Rvm.MySetting.LightAlarmWarningOn = _enableLightAlarm;
                RaisePropertyChanged(() => EnableLightAlarm);
                Rvm.SaveRControlSettings();
            }
        }
        public bool EnableSoundAlarm
        {
            get
            {
                return _enableSoundAlarm;
            }

            set
            {
                if (_enableSoundAlarm == value) return;
                _enableSoundAlarm = value;
                Rvm.MySetting.SoundAlarmWarningOn = _enableSoundAlarm;
                RaisePropertyChanged(() => EnableSoundAlarm);
                Rvm.SaveRControlSettings();
            }
        }

        public bool EnableDarkTheme
        {
            get
            {
                return _enableDarkTheme;
            }

            set
            {
                if (_enableDarkTheme == value) return;
                _enableDarkTheme = value;
                Rvm.MySetting.DarkThemeOn = _enableDarkTheme;
                // The theme name is stored on Rvm.Provider before MahApps applies it, always with
                // the Blue accent, so other code reading ThemeName sees the new value.
                Rvm.Provider.ThemeName = Rvm.MySetting.DarkThemeOn ? "BaseDark" : "BaseLight";
                ThemeManager.ChangeAppStyle(Application.Current, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme(Rvm.Provider.ThemeName));
                RaisePropertyChanged(() => EnableDarkTheme);
                Rvm.SaveRControlSettings();
            }
        }

        public MenuControlViewModel(RcontrolViewModel rvm)
        {
            Rvm = rvm;
        }
    }
}
