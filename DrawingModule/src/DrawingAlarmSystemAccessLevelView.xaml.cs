/*
 * Edits which of eight access levels, plus an ignore flag, apply through a dialog. On construction
 * the view reads the view model's integer AccessLevel bit mask into nine checkbox properties and
 * builds the eight level captions from localized defaults, which an optional separated name list
 * can override. The save command packs the checkboxes back into a mask, writes it to the view
 * model and calls ApplyAccessLevel. The cancel command reloads from the view model instead. Both
 * end by invoking Closed so the host can dismiss the view.
 */
using System;
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.Desktop
{
    public partial class DrawingAlarmSystemAccessLevelView : MahApps.Metro.Controls.MetroContentControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Source and target of the bit mask; only CommitChanges writes to it, so edits stay local
        /// to this view until saved.
        /// </summary>
        readonly DrawingAlarmSystemAccessLevelViewModel _accessLevelModel;
        readonly ILanguageService _languageService;

        /// <summary>
        /// Invoked as the last step of either command; a plain delegate field, so the host assigns
        /// or adds handlers to it directly.
        /// </summary>
        public EventHandler Closed;

        /// <summary>
        /// Raised only from CopyDataFromViewModel with an empty property name, which WPF bindings
        /// treat as every property changed; the auto-property setters below raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public DrawingAlarmSystemAccessLevelView(DrawingAlarmSystemAccessLevelViewModel accessLevelModel, string accessLevelNameString, ILanguageService languageService)
        {
            _accessLevelModel = accessLevelModel;
            _languageService = languageService;

            InitializeComponent();

            //setup commands
            CommitChangesCommand = new DelegateCommand(CommitChanges);
            CancelCommand = new DelegateCommand(RevertChangesAndCloseView);

            // Each default caption is the localized label followed by its level number. They are
            // set before the override below so any level without a supplied name keeps its
            // default.
            AccessLevel1Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 1";
            AccessLevel2Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 2";
            AccessLevel3Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 3";
            AccessLevel4Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 4";
            AccessLevel5Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 5";
            AccessLevel6Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 6";
            AccessLevel7Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 7";
            AccessLevel8Text = _languageService.GetText((int)global::SystemResources.DialogText.AccessLevel) + " 8";
            // An empty string keeps all defaults. Otherwise the string is split on the ¤ separator
            // and segment i names level i+1: "Front¤Back" renames levels 1 and 2 and leaves 3 to 8
            // on their defaults. Segments past the eighth fall to the default case and are
            // dropped, and an empty segment, as in the middle of "A¤¤C", sets that caption to an
            // empty string.
            if (accessLevelNameString.Length > 0)
            {
                var accessLevelNames = accessLevelNameString.Split('¤');
                var i = 0;
                foreach (var accessLevelName in accessLevelNames)
                {
                    switch (i)
                    {
                        case (0):
                            AccessLevel1Text = accessLevelName;
                            break;
                        case (1):
                            AccessLevel2Text = accessLevelName;
                            break;
                        case (2):
                            AccessLevel3Text = accessLevelName;
                            break;
                        case (3):
                            AccessLevel4Text = accessLevelName;
                            break;
                        case (4):
                            AccessLevel5Text = accessLevelName;
                            break;
                        case (5):
                            AccessLevel6Text = accessLevelName;
                            break;
                        case (6):
                            AccessLevel7Text = accessLevelName;
                            break;
                        case (7):
                            AccessLevel8Text = accessLevelName;
                            break;
                        default:
                            break;
                    }
                    i++;
                }
            }

            //first load
            CopyDataFromViewModel();
        }

        public System.Windows.Input.ICommand CommitChangesCommand { get; set; }

        public System.Windows.Input.ICommand CancelCommand { get; set; }

        /// <summary>
        /// Checkbox state bound from the view: IsIgnoreAccessLevel maps to bit 256, and
        /// IsAccessLevel1 to IsAccessLevel8 map to bits 1, 2, 4 up to 128.
        /// </summary>
        public bool IsIgnoreAccessLevel { get; set; }

        public bool IsAccessLevel1 { get; set; }

        public bool IsAccessLevel2 { get; set; }

        public bool IsAccessLevel3 { get; set; }

        public bool IsAccessLevel4 { get; set; }

        public bool IsAccessLevel5 { get; set; }

        public bool IsAccessLevel6 { get; set; }

        public bool IsAccessLevel7 { get; set; }

        public bool IsAccessLevel8 { get; set; }

        /// <summary>
        /// Captions fixed in the constructor before the first PropertyChanged refresh.
        /// </summary>
        public string AccessLevel1Text { get; set; }
        public string AccessLevel2Text { get; set; }
        public string AccessLevel3Text { get; set; }
        public string AccessLevel4Text { get; set; }
        public string AccessLevel5Text { get; set; }
        public string AccessLevel6Text { get; set; }
        public string AccessLevel7Text { get; set; }
        public string AccessLevel8Text { get; set; }

        /// <summary>
        /// Localized on each read, with no caching.
        /// </summary>
        public string SettingsText => _languageService.GetText((int)global::SystemResources.DialogText.DLG_ACCESS_LABEL);
        public string IgnoreAccessLevelText => _languageService.GetText((int)global::SystemResources.MenuItemText.IGNORE_ACCESS_LEVEL_SECURITY_TEXT);
        public string SaveText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_SAVE_CHANGES_BUTTON);
        public string CancelText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_CANCEL_BUTTON);

        void CommitChanges()
        {
            // One bit per checkbox, for example level 1, level 3 and ignore checked gives 1 | 4 |
            // 256 = 261.
            var accessLevelMask = 0;
            accessLevelMask |= IsIgnoreAccessLevel ? 256 : 0;
            accessLevelMask |= IsAccessLevel1 ? 1 : 0;
            accessLevelMask |= IsAccessLevel2 ? 2 : 0;
            accessLevelMask |= IsAccessLevel3 ? 4 : 0;
            accessLevelMask |= IsAccessLevel4 ? 8 : 0;
            accessLevelMask |= IsAccessLevel5 ? 16 : 0;
            accessLevelMask |= IsAccessLevel6 ? 32 : 0;
            accessLevelMask |= IsAccessLevel7 ? 64 : 0;
            accessLevelMask |= IsAccessLevel8 ? 128 : 0;
            // This must be set before ApplyAccessLevel, which copies AccessLevel into the door
            // setting.
            _accessLevelModel.AccessLevel = accessLevelMask;
            _accessLevelModel.ApplyAccessLevel();
            Closed(this, new EventArgs());
        }

        /// <summary>
        /// Reloading the checkboxes from the unchanged view model throws away unsaved edits, so the
        /// view shows the stored state if it is shown again.
        /// </summary>
        void RevertChangesAndCloseView()
        {
            CopyDataFromViewModel();
            Closed(this, new EventArgs());
        }

        void CopyDataFromViewModel()
        {
            // Inverse of CommitChanges, with each bit of the stored mask setting one checkbox: 261
            // checks level 1, level 3 and ignore. Bits above 256 map to no checkbox.
            var accessLevel = _accessLevelModel.AccessLevel;
            IsIgnoreAccessLevel = (accessLevel & 256) != 0;
            IsAccessLevel1 = (accessLevel & 1) != 0;
            IsAccessLevel2 = (accessLevel & 2) != 0;
            IsAccessLevel3 = (accessLevel & 4) != 0;
            IsAccessLevel4 = (accessLevel & 8) != 0;
            IsAccessLevel5 = (accessLevel & 16) != 0;
            IsAccessLevel6 = (accessLevel & 32) != 0;
            IsAccessLevel7 = (accessLevel & 64) != 0;
            IsAccessLevel8 = (accessLevel & 128) != 0;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
        }
    }
}
