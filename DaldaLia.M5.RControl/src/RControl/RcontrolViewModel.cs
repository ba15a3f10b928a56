/*
 * Main view model of the control client. On construction it loads the per-user settings file,
 * shows a splash window on its own STA thread while DataManager loads database data, and then
 * reopens the drawing last selected. It holds id-keyed tables of drawing items and unit statuses,
 * which other code reaches through synchronized getters. DisplayDrawing opens or focuses a drawing
 * as a tab, either in the main window or in a torn-off host window, and fills in missing images;
 * HideDrawing removes a tab and clears its images on a background thread. Alarm notifications are
 * a sound looped on a background thread until a flag clears, and a light flag that blinks with
 * VisualTickManager ticks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;
using System.Xml.Serialization;
using ApplicationConfiguration;
using Dragablz;
using MahApps.Metro;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Derives from Prism's NotificationObject, so the setters below raise PropertyChanged for WPF
    /// bindings through RaisePropertyChanged with a property expression.
    /// </summary>
    public class RcontrolViewModel : NotificationObject
    {
        #region Fields - p:public  c:const  s:static r:readonly

        public const int UPDATE_WAIT_SECONDS = 660;
        public const int PAGE_SIZE = 100;
        public const int SEARCH_TIME_M_SECONDS = 1000;
        public const int EVENT_QUEUE_SIZE = 50000;
        public const int EVENT_VIEW_MAX_ROWS = 100;
        public const int EVENT_VIEW_UPDATE_TIME = 1000;
        public const int ALARM_VIEW_UPDATE_TIME = 5000;
        public const int ALARM_VIEW_MAX_ROWS = 50;

        /// <summary>
        /// Static, so every instance of this view model shares one status table, keyed by object
        /// and handed out by GetUnitStatuses.
        /// </summary>
        private static readonly ConcurrentDictionary<object, AbstractUnitStatus> _unitStatuses =
            new ConcurrentDictionary<object, AbstractUnitStatus>();

        /// <summary>
        /// The dictionary makes adding and replacing entries thread-safe, but each value is a plain
        /// List, so changes inside one list are not covered by that.
        /// </summary>
        private readonly
            ConcurrentDictionary<int, List<AbstractUnitStatus>> _unitIdTableStatuses;

        /// <summary>
        /// These item tables are created empty in the constructor; this class only hands them out
        /// through the matching Get...Table methods.
        /// </summary>
        private readonly ConcurrentDictionary<int, DrawingDoorModel> _idDrawingDoorTable;
        private readonly ConcurrentDictionary<int, DrawingAlarmAreaModel> _idDrawingAlarmAreaTable;
        private readonly ConcurrentDictionary<int, DrawingAlarmSectionModel> _idDrawingAlarmSectionTable;
        private readonly ConcurrentDictionary<int, DrawingAttendanceAreaModel> _idDrawingAttendanceTable;
        private readonly ConcurrentDictionary<int, DrawingLinkToDrawingModel> _idDrawingLinkDrawingTable;
        private readonly ConcurrentDictionary<int, DrawingCameraModel> _idDrawingCameraTable;

        /// <summary>
        /// Drawing picked in the drawing tree; DisplayDrawingCommand opens whatever this holds when
        /// it runs.
        /// </summary>
        private DrawingModel _selectedDrawing;

        /// <summary>
        /// Tab currently selected in the main window; HideDrawingCommand closes this one.
        /// </summary>
        private InteractiveDrawingViewModel _selectedDisplayDrawing;
        private int _totalNrAlarmAreas;
        private int _totalNrAlarmSections;
        private int _disconnectedAlarmAreas;
        private int _disconnectedAlarmSections;
        private int _abnormalAlarmSections;
        /// <summary>
        /// Raw light flag; the public LightAlarmNotification also requires the visual tick to be
        /// on.
        /// </summary>
        private bool _lightAlarmNotification;
        private bool _soundAlarmNotification;
        private bool _automaticAlarmPrintout;

        /// <summary>
        /// Priority of the sound now playing. A new alarm replaces the sound only when its priority
        /// compares less than or equal to this value.
        /// </summary>
        private RaEvent.Prio _currentSoundAlarmPrio = RaEvent.Prio.Low;
        private bool _dbChangeOccured;
        private Thread _soundThread;
        /// <summary>
        /// Last sound started, so the same sound is not restarted for another alarm of equal or
        /// lower-comparing priority.
        /// </summary>
        private byte[] _previousWav;
        /// <summary>
        /// Created by SplashThreadMethod on the splash thread and may still be null when the
        /// constructor checks it.
        /// </summary>
        private SplashScreen _splashScreen;
        /// <summary>
        /// Every entry in the settings file, for all servers, systems and users;
        /// SaveRControlSettings writes all of them back.
        /// </summary>
        private List<RControlSetting> _rControlSettings;
        private RControlSetting _mySetting;

        /// <summary>
        /// Static flag raised by each DisplayDrawing call and cleared by the first PlayLoadEffect
        /// that starts the storyboard, so the blink runs at most once per call even when several
        /// windows are handled.
        /// </summary>
        private static bool _playOnceEffect;

        #endregion

        #region Properties - p:public i:interface

        /// <summary>
        /// Static and set by the constructor; the *Text properties read it, so they need an
        /// instance to have been built first.
        /// </summary>
        public static ILanguageService LanguageService { get; private set; }
        public static DateTime LatestUserInteraction { get; set; }
        public IInterTabClient InterTabClient { get; private set; }
        public IProvider Provider { get; private set; }
        public IDrawingProvider DrawingProvider { get; private set; }
        public TreeViewItem DrawingTree { get; set; }
        /// <summary>
        /// Id to drawing. DisplayDrawing ignores drawings whose id is missing here, and
        /// FilterDrawing walks parent ids through it. The constructor reads it right after
        /// DataManager.LoadDbData, so it must be non-null by then.
        /// </summary>
        public Dictionary<int, DrawingModel> DrawingTable { get; set; }
        public Dictionary<int, DomainModel> DomainTable { get; set; }
        public Dictionary<int, UnitTransferObject> UnitTable { get; set; }
        public List<DrawingLinkToDrawingModel> LinkedDrawingItems { get; set; }
        public DrawingTreeViewModel DrawingTreeViewModel { get; set; }
        public MenuControlViewModel MenuControlViewModel { get; set; }
        public AlarmsViewModel AlarmsViewModel { get; set; }
        public SystemViewModel SystemViewModel { get; set; }
        public EventsViewModel EventsViewModel { get; set; }
        public ScenariosViewModel ScenariosViewModel { get; set; }
        public DrawingUnitMapper DuM { get; set; }
        /// <summary>
        /// False for the whole of construction and set true once LoadDbData has returned.
        /// </summary>
        internal bool WorkDone { get; private set; }
        internal bool ApplicationRunning { get; set; }
        internal ILogger Logger { get; set; }
        internal IApplicationConfiguration AppConfig { get; private set; }
        internal DateTime CurrentChangedTime { get; set; }
        internal DataManager DataManager { get; private set; }
        internal string Title { get; set; }
        public ObservableCollection<DrawingModel> Drawings { get; set; }
        /// <summary>
        /// Tabs of the main window only; drawings in torn-off host windows live in each window's
        /// TabsContainer.Items instead.
        /// </summary>
        public ObservableCollection<InteractiveDrawingViewModel> DisplayedDrawings { get; private set; }
        public ObservableCollection<object> EventViews { get; set; }
        public ICommand DisplayDrawingCommand { get; private set; }
        public ICommand HideDrawingCommand { get; private set; }

        /// <summary>
        /// Setters in this region store the value and raise PropertyChanged only when it differs,
        /// so assigning the same value again does not make bindings refresh.
        /// </summary>
        public bool DbChangeOccured
        {
            get { return _dbChangeOccured; }
            set
            {
                if (value == _dbChangeOccured) return;
                _dbChangeOccured = value;
                RaisePropertyChanged(() => DbChangeOccured);
            }
        }

        public InteractiveDrawingViewModel SelectedDisplayDrawing
        {
            get { return _selectedDisplayDrawing; }
            set
            {
                // Reference equality, so a different view model wrapping the same drawing still
                // counts as a change.
                if (ReferenceEquals(value, _selectedDisplayDrawing)) return;
                _selectedDisplayDrawing = value;
                RaisePropertyChanged(() => SelectedDisplayDrawing);
            }
        }

        public DrawingModel SelectedDrawing
        {
            get { return _selectedDrawing; }
            set
            {
                if (ReferenceEquals(value, _selectedDrawing)) return;
                _selectedDrawing = value;
                RaisePropertyChanged(() => SelectedDrawing);
            }
        }

        public int NrOfAlarmAreas
        {
            get { return _totalNrAlarmAreas; }
            set
            {
                if (value == _totalNrAlarmAreas) return;
                _totalNrAlarmAreas = value;
                RaisePropertyChanged(() => NrOfAlarmAreas);
            }
        }

        /// <summary>
        /// Also raises the Text companion, because that string is computed from this count and has
        /// no setter of its own.
        /// </summary>
        public int NrOfDisconnectedAlarmAreas
        {
            get { return _disconnectedAlarmAreas; }
            set
            {
                if (value == _disconnectedAlarmAreas) return;
                _disconnectedAlarmAreas = value;
                RaisePropertyChanged(() => NrOfDisconnectedAlarmAreas);
                RaisePropertyChanged(() => NrOfDisconnectedAlarmAreasText);
            }
        }

        /// <summary>
        /// Count, a space and the upper-cased localized text fetched by id; a count of 3 yields "3
        /// " followed by that text.
        /// </summary>
        public string NrOfDisconnectedAlarmAreasText
        {
            get
            {
                return NrOfDisconnectedAlarmAreas + " " +
                       LanguageService.GetText(62005).ToUpper();
            }
        }

        public int NrOfDisconnectedAlarmSections
        {
            get { return _disconnectedAlarmSections; }
            set
            {
                if (value == _disconnectedAlarmSections) return;
                _disconnectedAlarmSections = value;
                RaisePropertyChanged(() => NrOfDisconnectedAlarmSections);
                RaisePropertyChanged(() => NrOfDisconnectedAlarmSectionsText);
            }
        }

        public string NrOfDisconnectedAlarmSectionsText
        {
            get
            {
                return NrOfDisconnectedAlarmSections + " " +
                       LanguageService.GetText(62004).ToUpper();
            }
        }

        public int NrOfAlarmSections
        {
            get { return _totalNrAlarmSections; }
            set
            {
                if (value == _totalNrAlarmSections) return;
                _totalNrAlarmSections = value;
                RaisePropertyChanged(() => NrOfAlarmSections);
            }
        }

        public int NrOfAbnormalAlarmSections
        {
            get { return _abnormalAlarmSections; }
            set
            {
                if (value == _abnormalAlarmSections) return;
                _abnormalAlarmSections = value;
                RaisePropertyChanged(() => NrOfAbnormalAlarmSections);
                RaisePropertyChanged(() => NrOfAbnormalAlarmSectionsText);
            }
        }

        public string NrOfAbnormalAlarmSectionsText
        {
            get
            {
                return NrOfAbnormalAlarmSections + " " +
                       LanguageService.GetText(62006).ToUpper();
            }
        }

        /// <summary>
        /// True only while the raw flag is set and the tick manager is in its on phase;
        /// InstanceOnTickChange re-raises this every tick, so bound UI blinks.
        /// </summary>
        public bool LightAlarmNotification
        {
            get { return _lightAlarmNotification && VisualTickManager.Instance.IsOn; }
        }

        /// <summary>
        /// Read-only; changed only by PlaySoundAlarmNotification and HideSoundAlarmNotification,
        /// which also tell the sound thread when to stop.
        /// </summary>
        public bool SoundAlarmNotification
        {
            get { return _soundAlarmNotification; }
        }

        public bool AutomaticAlarmPrintout
        {
            get { return _automaticAlarmPrintout; }
            set
            {
                if (value.Equals(_automaticAlarmPrintout)) return;
                _automaticAlarmPrintout = value;
                RaisePropertyChanged(() => AutomaticAlarmPrintout);
            }
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, and on the instance getters below it
        /// locks on this. The lock covers only returning the reference, not later use of the
        /// dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ConcurrentDictionary<object, AbstractUnitStatus> GetUnitStatuses()
        {
            return _unitStatuses;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, List<AbstractUnitStatus>> GetUnitIdTableStatuses()
        {
            return _unitIdTableStatuses;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, DrawingDoorModel> GetDrawingDoorTable()
        {
            return _idDrawingDoorTable;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, DrawingAlarmAreaModel> GetDrawingAlarmAreaTable()
        {
            return _idDrawingAlarmAreaTable;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, DrawingAlarmSectionModel> GetDrawingAlarmSectionTable()
        {
            return _idDrawingAlarmSectionTable;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, DrawingAttendanceAreaModel> GetDrawingAttendanceTable()
        {
            return _idDrawingAttendanceTable;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, DrawingCameraModel> GetDrawingCameraTable()
        {
            return _idDrawingCameraTable;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConcurrentDictionary<int, DrawingLinkToDrawingModel> GetDrawingLinkTable()
        {
            return _idDrawingLinkDrawingTable;
        }

        /// <summary>
        /// The setter dereferences value, so it needs a non-null value unless the field is already
        /// null, in which case the reference check returns first. It switches the MahApps theme
        /// with a blue accent to BaseDark or BaseLight from DarkThemeOn.
        /// </summary>
        public RControlSetting MySetting
        {
            get => _mySetting;
            private set
            {
                if (ReferenceEquals(_mySetting, value)) return;
                _mySetting = value;
                Provider.ThemeName = _mySetting.DarkThemeOn ? "BaseDark" : "BaseLight";
                ThemeManager.ChangeAppStyle(System.Windows.Application.Current,
                    ThemeManager.GetAccent("Blue"),
                    ThemeManager.GetAppTheme(Provider.ThemeName));
                RaisePropertyChanged(() => MySetting);
            }
        }

        #endregion

        #region CTor - p:public

        public RcontrolViewModel(IDrawingProvider drawingProvider, ILogger logger,
            IProvider provider, ILanguageService languageService,
            IApplicationConfiguration appConfig)
        {
            // Dependencies are stored first because LoadRcontrolSettings needs AppConfig and the
            // MySetting setter needs Provider.
            Provider = provider;
            DrawingProvider = drawingProvider;
            Logger = logger;
            AppConfig = appConfig;

            WorkDone = false;
            ApplicationRunning = true;
            DbChangeOccured = false;
            CurrentChangedTime = DateTime.Now;

            Provider.ThemeName = "BaseDark"; //Hardcoded theme is dark

            // Tables exist before DataManager is created with this, so loading can fill them.
            _unitIdTableStatuses = new ConcurrentDictionary<int, List<AbstractUnitStatus>>();
            _idDrawingAlarmAreaTable = new ConcurrentDictionary<int, DrawingAlarmAreaModel>();
            _idDrawingAlarmSectionTable = new ConcurrentDictionary<int, DrawingAlarmSectionModel>();
            _idDrawingAttendanceTable = new ConcurrentDictionary<int, DrawingAttendanceAreaModel>();
            _idDrawingCameraTable = new ConcurrentDictionary<int, DrawingCameraModel>();
            _idDrawingDoorTable = new ConcurrentDictionary<int, DrawingDoorModel>();
            _idDrawingLinkDrawingTable = new ConcurrentDictionary<int, DrawingLinkToDrawingModel>();

            // Dragablz uses this client when a tab is dragged out to create a host window, which
            // is why DisplayDrawing also searches RControlHostWindow instances.
            InterTabClient = new RControlInterTabClient(this);
            // Program name, system name and user name joined by " / ", with the last two
            // upper-cased, such as "Program / SYSTEM / USER".
            Title =
                $"{Bootstrapper.GetProgramName()} / {Provider.ConnectionDetails.RcardSystemName.ToUpper()} / {Provider.ConnectionDetails.UserName.ToUpper()}";
            // Settings are loaded before any data so that MySetting and its theme are set; the
            // dark theme name above is overwritten here from DarkThemeOn.
            LoadRcontrolSettings();

            drawingProvider.ClearServerDrawingCache();
            DataManager = new DataManager(this);

            // The splash window runs on its own STA thread with its own dispatcher, because WPF
            // windows need STA and this thread stays busy in LoadDbData until it returns.
            var windowThread = new Thread(SplashThreadMethod);
            windowThread.SetApartmentState(ApartmentState.STA);
            windowThread.Priority = ThreadPriority.Highest;
            windowThread.Start(this);

            // Shared with the drawing editor module, which keeps its own static reference.
            LanguageService = languageService;
            DrawingEditorModule.DrawingEditorModule.LanguageService = LanguageService;

            DisplayedDrawings = new ObservableCollection<InteractiveDrawingViewModel>();

            DisplayDrawingCommand = new DelegateCommand(() =>
            {
                DisplayDrawing(SelectedDrawing);
            });

            HideDrawingCommand = new DelegateCommand(() =>
            {
                HideDrawing(SelectedDisplayDrawing);
            });
            // Synchronous; the lines below read DrawingTable, so loading has to finish first.
            DataManager.LoadDbData();

            // WorkDone is set before cancelling the splash worker; the null checks cover the
            // splash thread not having created its window or worker yet.
            WorkDone = true;
            if (_splashScreen != null && _splashScreen.Worker != null)
                _splashScreen.Worker.CancelAsync();

            // The first call opens the drawing; the second finds it already open and only focuses
            // it again. The second can also return early, since the main collection is no longer
            // empty and more than one alarm needing signing blocks a non-user display.
            if (DrawingTable.ContainsKey(MySetting.SelectedDrawingId))
            {
                DisplayDrawing(DrawingTable[MySetting.SelectedDrawingId]);
                Thread.Sleep(100);
                DisplayDrawing(DrawingTable[MySetting.SelectedDrawingId]);
            }
        }

        /// <summary>
        /// Dispatcher.Run pumps messages for this thread until its dispatcher shuts down, so the
        /// splash window stays responsive during loading.
        /// </summary>
        private void SplashThreadMethod(object o)
        {
            _splashScreen = new SplashScreen((RcontrolViewModel)o);
            _splashScreen.Show();
            Dispatcher.Run();
        }

        #endregion

        #region Methods - p:public

        /// <summary>
        /// Copies the settings list into the serializable wrapper and overwrites
        /// RControlSettings.xml in the user settings directory. No exception is caught here, so a
        /// failing write reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveRControlSettings()
        {
            var rControlSettingsList = new RControlSettingsList() { Items = new List<RControlSetting>(_rControlSettings) };
            var serializer = new XmlSerializer(typeof(RControlSettingsList));
            using (var writer = new StreamWriter(Path.Combine(AppConfig.UserSettingsDirectory, "RControlSettings.xml")))
            {
                serializer.Serialize(writer, rControlSettingsList);
            }
        }
        /// <summary>
        /// A missing file gives an empty list that is saved at once. Any failure while reading,
        /// such as malformed XML, null Items, an entry with a null field or two entries matching
        /// the same server, system and user, deletes the file and starts over empty. When no entry
        /// matches, a default one is created and saved. Saving from inside is allowed because the
        /// synchronized lock is reentrant.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void LoadRcontrolSettings()
        {
            var path = Path.Combine(AppConfig.UserSettingsDirectory, "RControlSettings.xml");
            try
            {
                var serializer = new XmlSerializer(typeof(RControlSettingsList));
                if (!File.Exists(path))
                {
                    _rControlSettings = new List<RControlSetting>();
                    SaveRControlSettings();
                }
                else
                {
                    using (var reader = new StreamReader(path))
                    {
                        var deserialized = (RControlSettingsList)serializer.Deserialize(reader);
                        _rControlSettings = new List<RControlSetting>(deserialized.Items);
                        // SingleOrDefault throws when two entries match, which sends control to
                        // the catch block and discards the whole file.
                        MySetting = _rControlSettings.SingleOrDefault(x =>
                                x.ServerLocation.Equals(ServerInfo.RaServerLocation) &&
                                x.SystemName.Equals(ServerInfo.SystemName) && x.UserName.Equals(ServerInfo.UserName));
                    }
                }
            }
            catch (Exception)
            {
                File.Delete(path);
                _rControlSettings = new List<RControlSetting>();
                SaveRControlSettings();
            }

            // Reached with MySetting null either when nothing matched or after the file was reset.
            if (MySetting != null) return;

            // Defaults are the dark theme with light and sound warnings off; assigning them
            // through the setter applies the theme at once.
            MySetting = new RControlSetting
            {
                Guid = Guid.NewGuid().ToString()
                ,
                SystemName = ServerInfo.SystemName
                ,
                UserName = ServerInfo.UserName
                ,
                ServerLocation = ServerInfo.RaServerLocation
                ,
                DarkThemeOn = true
                ,
                LightAlarmWarningOn = false
                ,
                SoundAlarmWarningOn = false
            };
            _rControlSettings.Add(MySetting);
            SaveRControlSettings();
        }

        /// <summary>
        /// The starting element itself is not tested; the walk goes up the visual tree until an
        /// ancestor of type T, returning null once it passes the root.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Get parent item.
            var parentObject = VisualTreeHelper.GetParent(child);

            // Return if found.
            if (parentObject is T)
                return parentObject as T;

            // Recursively drill up the tree.
            return parentObject != null ? FindParent<T>(parentObject) : default(T);
        }

        /// <summary>
        /// Depth-first search of the visual tree. With a name, only a FrameworkElement of type T
        /// and that Name matches; with a null or empty name, the first T found wins. A null parent
        /// returns null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is not null.
            if (parent == null) return null;

            var foundChild = default(T);

            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var index = 0; index < childrenCount; index++)
            {
                var child = VisualTreeHelper.GetChild(parent, index);

                // Only elements that are not T are searched inside; a T with the wrong name is
                // skipped without looking at its children.
                if (!(child is T))
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    
                    // A T that is not a FrameworkElement cannot carry a Name, so it never matches
                    // a named search.
                    if (!(child is FrameworkElement frameworkElement) || frameworkElement.Name != childName) continue;
                    foundChild = (T)child;
                    break;
                }
                else
                {
                    // Child element found -> leave the loop
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Removes the tab from the main collection only. Images are cleared on a background thread
        /// whether or not the tab was found; a null argument ends inside UnloadDrawingImages'
        /// catch.
        /// </summary>
        public void HideDrawing(InteractiveDrawingViewModel displayedDrawing)
        {
            DisplayedDrawings.Remove(displayedDrawing);
            var cleanupWorker = new Thread(() => UnloadDrawingImages(displayedDrawing)) { IsBackground = true };
            cleanupWorker.Start();
        }

        /// <summary>
        /// Finds an open tab for the drawing in the main window or in a host window, or else
        /// creates one, then loads images, optionally selects one item and brings the right window
        /// forward. Window work is marshalled through the dispatcher, so it can be called off the
        /// UI thread.
        /// </summary>
        public void DisplayDrawing(DrawingModel drawingToDisplay, DrawingItemModel drawingItemModel = null,
            bool referencedDrawing = false, bool userClick = false)
        {
            // Null drawings and drawings absent from DrawingTable are ignored.
            if (drawingToDisplay == null || !DrawingTable.ContainsKey(drawingToDisplay.Id)) return;
            // Automatic displays, not user clicks, are skipped once any tab is open and more than
            // one alarm still needs signing.
            if (!userClick && DisplayedDrawings.Count != 0)
            {
                if (AlarmsViewModel.Alarms.Count(alarm => alarm.Alarm.NeedSigning) > 1)
                {
                    return;
                }
            }
            // DoEvents lets the wait cursor show before the work below blocks.
            if (userClick)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();
            }

            //Search on main window
            var drawingToFocus = DisplayedDrawings.FirstOrDefault(displayedDrawing =>
                displayedDrawing.Drawing.Id == drawingToDisplay.Id);
            // Arms the one-time blink for this call.
            _playOnceEffect = true;
            RControlHostWindow hostWindow = null;
            // Only a drawing not already in the main window is looked for in host windows; the
            // first host tab with the same id wins.
            if (drawingToFocus == null)
            {
                Application.Current.Dispatcher.Invoke((() =>
                {

                    var found = false;
                    //Search on host windows
                    foreach (RControlHostWindow wnd in Application.Current.Windows.OfType<RControlHostWindow>())
                    {
                        foreach (var i in wnd.TabsContainer.Items.OfType<InteractiveDrawingViewModel>()
                            .Where(item => item.Drawing.Id == drawingToDisplay.Id))
                        {
                            drawingToFocus = i;
                            hostWindow = wnd;
                            found = true;
                            break;
                        }

                        if (found) break;
                    }
                }));
            }

            RControlHostWindow activeHostWindow = null;

            Application.Current.Dispatcher.Invoke((() =>
            {
                activeHostWindow = Application.Current.Windows.OfType<RControlHostWindow>().SingleOrDefault(x => x.IsActive);
            }));

            // Nothing open shows this drawing, so a new tab is built.
            if (drawingToFocus == null)
            {
                var orig = drawingToDisplay;
                // A referenced drawing is swapped for the instance in Drawings with the same id,
                // falling back to the given one if none matches.
                if (referencedDrawing)
                {
                    drawingToDisplay = Drawings.FirstOrDefault(d => d.Id == drawingToDisplay.Id);
                }

                drawingToDisplay ??= orig;

                // Each drawing item is wrapped through the factory, which receives this view
                // model.
                var wrappedDrawing = new InteractiveDrawingViewModel(drawingToDisplay);
                foreach (var item in drawingToDisplay.Items)
                {
                    wrappedDrawing.Items.Add(InteractiveDrawingItemFactory.CreateViewModel(item, this));
                }

                // With no active host window the tab goes to the main window; otherwise it is
                // added to the active host window and selected there.
                if (activeHostWindow == null)
                {
                    Application.Current.Dispatcher.Invoke((() =>
                    {
                        DisplayedDrawings.Add(wrappedDrawing);
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke((() =>
                    {

                        activeHostWindow.TabsContainer.Items.Add(wrappedDrawing);
                        activeHostWindow.TabsContainer.SelectedItem = wrappedDrawing;
                        PlayLoadEffect(activeHostWindow);
                    }));
                    // The new tab's window now holds the drawing, so the focus below goes there.
                    hostWindow = activeHostWindow;
                }

                drawingToFocus = wrappedDrawing;
            }

            // Runs for new and existing tabs alike, refilling any images cleared when a tab was
            // hidden.
            LoadDrawingImages(drawingToFocus);

            // Only the first wrapped item holding that exact model instance is selected, replacing
            // the current selection.
            if (drawingItemModel != null)
            {
                foreach (
                    var item in
                    drawingToFocus.Items.Where(i => ReferenceEquals(i.DrawingItem, drawingItemModel)))
                {
                    drawingToFocus.SelectedItems.Clear();
                    drawingToFocus.SelectedItems.Add(item);
                    break;
                }
            }

            // With no active host window, the host holding the drawing is activated if there is
            // one, otherwise the main window tab is selected. With an active host window, the host
            // holding the drawing is preferred, then the main window, then the active host. For
            // example, a drawing already open in the main tabs while a host window is active ends
            // with the main window activated.
            if (activeHostWindow == null)
            {
                if (hostWindow != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        hostWindow.Activate();
                        hostWindow.TabsContainer.SelectedItem = drawingToFocus;
                        PlayLoadEffect(hostWindow);
                    });
                }
                else
                {
                    SelectedDisplayDrawing = drawingToFocus;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PlayLoadEffect(Application.Current.MainWindow);
                    });
                }
            }
            else {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var mainWindow = Application.Current.Windows.OfType<RcontrolView>().SingleOrDefault();
                    if (hostWindow != null)
                    {
                        hostWindow.Activate();
                        hostWindow.TabsContainer.SelectedItem = drawingToFocus;
                        PlayLoadEffect(hostWindow);
                    }
                    else if (mainWindow != null)
                    {
                        mainWindow.Activate();
                        SelectedDisplayDrawing = drawingToFocus;
                        PlayLoadEffect(mainWindow);
                    }
                    else
                    {
                        activeHostWindow.TabsContainer.SelectedItem = drawingToFocus;
                        PlayLoadEffect(activeHostWindow);
                    }
                });
            }

            // The cursor is reset even for non-user calls, which never set the wait cursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Looks up the BlinkStoryboard resource from the window; a null window, a missing
        /// storyboard or an effect already played this call does nothing.
        /// </summary>
        void PlayLoadEffect(Window window)
        {
            if (window == null) return;
            if (!(window.TryFindResource("BlinkStoryboard") is Storyboard runStory)) return;
            if (!_playOnceEffect) return;
            runStory.Begin();
            _playOnceEffect = false;
        }

        /// <summary>
        /// Clears the background and the icons of cameras, doors and alarm sections so their image
        /// data can be collected. Any exception is swallowed and the collection is forced
        /// regardless.
        /// </summary>
        public void UnloadDrawingImages(InteractiveDrawingViewModel displayedDrawing)
        {
            try
            {
                displayedDrawing.Drawing.BackgroundImage = null;
                displayedDrawing.Drawing.BackgroundImageBytes = null;
                foreach (var item in displayedDrawing.Drawing.Items)
                {
                    if (item is DrawingCameraModel)
                    {
                        var camera = (DrawingCameraModel)item;
                        camera.CameraIcon.Icon.ItemIcon = null;
                        camera.CameraIcon.Icon.ItemIconByte = null;
                    }
                    else if (item is DrawingDoorModel)
                    {
                        var door = (DrawingDoorModel)item;
                        door.OpenedIcon.Icon.ItemIcon = null;
                        door.OpenedIcon.Icon.ItemIconByte = null;
                        door.ClosedIcon.Icon.ItemIcon = null;
                        door.ClosedIcon.Icon.ItemIconByte = null;
                    }
                    else if (item is DrawingAlarmSectionModel)
                    {
                        var alarm = (DrawingAlarmSectionModel)item;
                        alarm.AlarmSectionIcon.Icon.ItemIcon = null;
                        alarm.AlarmSectionIcon.Icon.ItemIconByte = null;
                    }
                }
            }
            catch (Exception)
            {
            }

            GC.Collect();
        }

        /// <summary>
        /// Fetches from ImageCache only the byte arrays that are null or empty, so calling it again
        /// on a loaded drawing costs nothing; item types other than those three are left as they
        /// are.
        /// </summary>
        public void LoadDrawingImages(InteractiveDrawingViewModel drawingToFocus)
        {
            if (drawingToFocus.Drawing.BackgroundImageBytes == null
                || drawingToFocus.Drawing.BackgroundImageBytes.Length == 0)
            {
                drawingToFocus.Drawing.BackgroundImageBytes = ImageCache.GetDrawingBackground(
                    drawingToFocus.Drawing.Id, DrawingProvider);
            }
            foreach (var item in drawingToFocus.Drawing.Items)
            {
                if (item is DrawingCameraModel)
                {
                    var camera = (DrawingCameraModel)item;
                    if (camera.CameraIcon.Icon.ItemIconByte == null ||
                        camera.CameraIcon.Icon.ItemIconByte.Length == 0)
                    {
                        camera.CameraIcon.Icon.ItemIconByte =
                            ImageCache.GetDrawingItemBackground(camera.CameraIcon.Icon.Id, DrawingProvider);
                    }
                }
                else if (item is DrawingDoorModel)
                {
                    var door = (DrawingDoorModel)item;
                    if (door.OpenedIcon.Icon.ItemIconByte == null
                        || door.OpenedIcon.Icon.ItemIconByte.Length == 0)
                    {
                        door.OpenedIcon.Icon.ItemIconByte =
                            ImageCache.GetDrawingItemBackground(door.OpenedIcon.Icon.Id, DrawingProvider);
                    }
                    if (door.ClosedIcon.Icon.ItemIconByte == null
                        || door.ClosedIcon.Icon.ItemIconByte.Length == 0)
                    {
                        door.ClosedIcon.Icon.ItemIconByte =
                            ImageCache.GetDrawingItemBackground(door.ClosedIcon.Icon.Id, DrawingProvider);
                    }
                }
                else if (item is DrawingAlarmSectionModel)
                {
                    var alarm = (DrawingAlarmSectionModel)item;
                    if (alarm.AlarmSectionIcon.Icon.ItemIconByte == null
                        || alarm.AlarmSectionIcon.Icon.ItemIconByte.Length == 0)
                    {
                        alarm.AlarmSectionIcon.Icon.ItemIconByte =
                            ImageCache.GetDrawingItemBackground(alarm.AlarmSectionIcon.Icon.Id, DrawingProvider);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses one drawing to show for a set of drawings. One drawing yields its topmost
        /// ancestor found in DrawingTable: for drawing 7 with parent 3, 3 with parent 1, and 1
        /// whose parent is not in the table, the result is 1. For several drawings the set is first
        /// widened with its ancestors, then the root with the lowest id is returned.
        /// </summary>
        public DrawingModel FilterDrawing(IEnumerable<DrawingModel> drawings)
        {
            var updatedDrawings = drawings.ToList();
            if (updatedDrawings.Count == 1)
            {
                var parent = DrawingTable.ContainsKey(updatedDrawings[0].ParentModelId) ? DrawingTable[updatedDrawings[0].ParentModelId] : null;
                if (parent == null) return updatedDrawings[0];
                while (parent != null)
                {
                    if (DrawingTable.ContainsKey(parent.ParentModelId))
                        parent = DrawingTable[parent.ParentModelId];
                    else return parent;
                }
                return updatedDrawings[0];
            }

            // Repeats until a pass adds no ancestor; parent ids -1 and 0 and ids missing from
            // DrawingTable stop the climb.
            bool added;
            do
            {
                added = false;
                var newNodes = new List<DrawingModel>();
                foreach (
                    var drawing in updatedDrawings.Where(
                        d =>
                            d.ParentModelId != -1 && d.ParentModelId != 0 &&
                            updatedDrawings.Count(x => x.Id == d.ParentModelId) == 0 &&
                            newNodes.Count(x => x.Id == d.ParentModelId) == 0 && DrawingTable.ContainsKey(d.ParentModelId)))
                {
                    newNodes.Add(DrawingTable[drawing.ParentModelId]);
                    added = true;
                }
                updatedDrawings.AddRange(newNodes);
            } while (added);

            // ToDictionary throws if two drawings share an id, so the input must not repeat a
            // drawing.
            var drawingsLookup = updatedDrawings.ToDictionary(d => d.Id, d => d.Id);
            var rootDrawings = new List<DrawingModel>();
            // Roots are drawings whose parent is -1 or outside the widened set, each id taken
            // once.
            foreach (
                var drawing in
                updatedDrawings.Where(d => (d.ParentModelId == -1 || !drawingsLookup.ContainsKey(d.ParentModelId)) &&
                rootDrawings.Count(x => x.Id == d.Id) == 0))
            {
                rootDrawings.Add(drawing);
            }

            if (rootDrawings.Count == 1)
                return rootDrawings[0];

            var minIdDrawing =
                updatedDrawings.FirstOrDefault(
                    d => d.ParentModelId == -1 || !drawingsLookup.ContainsKey(d.ParentModelId));

            // Null only when every drawing has its parent inside the set; then the first drawing
            // is returned, and that needs at least one drawing.
            if (minIdDrawing == null)
                return updatedDrawings[0];

            // The Where filter reads minIdDrawing as it changes, so each match lowers the bound:
            // roots 5, 3, 2 in that order give 3 and then 2.
            foreach (var drawing in updatedDrawings.Where(d => d.Id < minIdDrawing.Id &&
                (d.ParentModelId == -1 || !drawingsLookup.ContainsKey(d.ParentModelId))))
            {
                minIdDrawing = drawing;
            }

            return minIdDrawing;
        }

        /// <summary>
        /// Byte-by-byte equality; a null on either side or a length difference gives false, so two
        /// nulls also count as different.
        /// </summary>
        private bool CompareBytes(byte[] aArr, byte[] bArr)
        {
            if (aArr == null || bArr == null || aArr.Length != bArr.Length) return false;
            return !aArr.Where((t, i) => t != bArr[i]).Any();
        }

        /// <summary>
        /// Does nothing if the alarm has no sound. With no sound playing it starts one. With one
        /// playing it replaces it only for a different sound whose priority compares less than or
        /// equal to the current one, stopping the old thread first. PropertyChanged is raised only
        /// when a sound was started.
        /// </summary>
        public void PlaySoundAlarmNotification(RaAlarm a)
        {
            if (!MySetting.SoundAlarmWarningOn)
            {
                HideSoundAlarmNotification();
                return;
            }
            var changed = false;
            var wav = this.AlarmsViewModel.GetAlarmSound(a);
            if (wav != null)
            {
                if (this._soundThread == null || !this._soundThread.IsAlive)
                {
                    this._soundThread = new Thread(this.SoundThread) { IsBackground = true };
                    this._soundThread.Start(wav);

                    this._currentSoundAlarmPrio = a.Priority;
                    this._previousWav = wav;
                    this._soundAlarmNotification = true;
                    changed = true;
                }
                else if (a.Priority <= this._currentSoundAlarmPrio &&
                         !this.CompareBytes(wav, this._previousWav))
                {
                    // Clearing the flag makes the running SoundThread leave its loop and stop its
                    // player within about 100 ms; Join waits up to 10 seconds for that.
                    this._soundAlarmNotification = false;
                    try
                    {
                        this._soundThread.Join(10000);
                    }
                    catch (Exception)
                    {
                    }
                    if (this._soundThread.IsAlive)
                    {
                        this._soundThread.Abort();
                        this._soundThread = null;
                    }

                    this._soundAlarmNotification = true;
                    this._soundThread = new Thread(this.SoundThread) { IsBackground = true };
                    this._soundThread.Start(wav);

                    this._currentSoundAlarmPrio = a.Priority;
                    this._previousWav = wav;
                    changed = true;
                }
            }

            if (changed)
                this.RaisePropertyChanged(() => this.SoundAlarmNotification);
        }

        /// <summary>
        /// Each call adds another tick subscription, and each HideLightAlarmNotification call
        /// removes one.
        /// </summary>
        public void ShowLightAlarmNotification()
        {
            if (!MySetting.LightAlarmWarningOn)
            {
                HideLightAlarmNotification();
                return;
            }
            _lightAlarmNotification = true;
            VisualTickManager.Instance.TickChange += InstanceOnTickChange;
            RaisePropertyChanged(() => LightAlarmNotification);
        }

        /// <summary>
        /// Loops the sound until the flag clears, checking every 100 ms. Any failure, such as data
        /// that is not valid WAV, ends the thread quietly. As a background thread it does not keep
        /// the process alive.
        /// </summary>
        private void SoundThread(object wavData)
        {
            if (wavData == null) return;
            try
            {
                var p = new SoundPlayer(new MemoryStream((byte[])wavData));
                p.PlayLooping();
                while (this._soundAlarmNotification)
                {
                    Thread.Sleep(100);
                }
                p.Stop();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Unsubscribing stops the tick refreshes, and the raised change lets bindings read false.
        /// </summary>
        public void HideLightAlarmNotification()
        {
            _lightAlarmNotification = false;
            VisualTickManager.Instance.TickChange -= InstanceOnTickChange;
            RaisePropertyChanged(() => LightAlarmNotification);
        }

        /// <summary>
        /// The sound thread stops at its next check; the next PlaySoundAlarmNotification then sees
        /// the dead thread and starts a new one.
        /// </summary>
        public void HideSoundAlarmNotification()
        {
            _soundAlarmNotification = false;
            RaisePropertyChanged(() => SoundAlarmNotification);
        }

        /// <summary>
        /// Returns false straight away unless the provider reports an automatic logout. Otherwise
        /// it shows a modal login dialog owned by the active window and returns whether the logout
        /// is still in effect after the dialog closes.
        /// </summary>
        public bool IsLoginNeeded()
        {
            if (!Provider.IsAutoLoggedOut)
                return false;
            System.Windows.Window w = new InAppLoginView(Provider);
            w.Owner = InteractiveDrawingHelper.FindActiveWindow();
            w.ShowDialog();
            return Provider.IsAutoLoggedOut;
        }

        /// <summary>
        /// Re-raising makes bindings read LightAlarmNotification again, which follows the tick's
        /// IsOn and so alternates on every tick.
        /// </summary>
        private void InstanceOnTickChange(object sender, TickEventArgs tickEventArgs)
        {
            // Update control UI.
            RaisePropertyChanged(() => LightAlarmNotification);
        }

        #endregion

    }
}
