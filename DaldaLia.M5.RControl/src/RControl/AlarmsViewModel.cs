/*
 * Keeps the alarm list for the view: Alarms holds every alarm, and UpdateGrid copies a
 * priority-ordered, size-capped slice of it into _currentItems, whose default collection view
 * groups by alarm group and is what the grid shows. The constructor starts a ten-second timer that
 * re-sorts and rebuilds the grid twice and then stops itself. SortAlarmGrid rebuilds at once and
 * again after ALARM_VIEW_UPDATE_TIME, and ignores calls while that delayed rebuild is pending.
 * LoadDbData fills the lookup lists read by GetAlarmType, SetAlarmArea and GetAlarmText. Signing
 * gathers a password and text in a dialog, then sends one command per selected alarm on a worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;
using M5ServerTypes.Utilities;
using System.Timers;
using Timer = System.Timers.Timer;

namespace DaldaLia.M5.RControl
{
    public class AlarmsViewModel : NotificationObject
    {
        private readonly AlarmManager _am;
        /// <summary>
        /// Full alarm set; the grid never shows it directly, only the slice UpdateGrid copies from
        /// it.
        /// </summary>
        public ConcurrentObservableCollection<AlarmViewModel> Alarms { get; set; }

		public ICollectionView AlarmsView { get; set; }
		/// <summary>
		/// The capped list the grid displays; UpdateGrid clears it and refills it completely on
		/// each call.
		/// </summary>
		private readonly ObservableCollection<AlarmViewModel> _currentItems = new ObservableCollection<AlarmViewModel>();


		public RcontrolViewModel IvModel { get; private set; }

        private bool _automaticAlarmPrintout;

        private ObservableCollection<AlarmViewModel> _selectedAlarm;

        private List<AlarmTextTransferObject> _alarmTextList;
        private List<IAlarmRefsTransferObject> _iAlarmRefsList;
        private List<IAlarmTypesTransferObject> _iAlarmTypesList;
        private List<ZoneTransferObject> _alarmZoneList;

        public string Name { get; private set; }

        #region Properties

        public ObservableCollection<AlarmViewModel> SelectedAlarms
        {
            get { return _selectedAlarm; }
            set
            {
                if (value == _selectedAlarm)
                    return;
                _selectedAlarm = value;
                RaisePropertyChanged(() => SelectedAlarms);
            }
        }

        public bool AutomaticAlarmPrintout
        {
            get { return _automaticAlarmPrintout; }
            set
            {
                if (value.Equals(_automaticAlarmPrintout)) return;
                _automaticAlarmPrintout = value;
                // The owning view model is updated before the change notification is raised, so
                // listeners see both values in step.
                IvModel.AutomaticAlarmPrintout = value;
                RaisePropertyChanged(() => AutomaticAlarmPrintout);
            }
        }

        public IEnumerable<IAlarmRefsTransferObject> AlarmRefs
        {
            get { return _iAlarmRefsList; }
        }

        public IEnumerable<ZoneTransferObject> Zones
        {
            get { return _alarmZoneList; }
        }

        #endregion
        #region Constructors

        public AlarmsViewModel(RcontrolViewModel ivModel)
        {
            IvModel = ivModel;
            _am = new AlarmManager(this);
            SelectedAlarms = new ObservableCollection<AlarmViewModel>();
            InitLanguage();
            Alarms = new ConcurrentObservableCollection<AlarmViewModel>();
			// Grouping and sort descriptions are applied to the view over the capped slice, not to
			// Alarms.
			this.AlarmsView = System.Windows.Data.CollectionViewSource.GetDefaultView(_currentItems);
			this.AlarmsView.GroupDescriptions.Add(new PropertyGroupDescription("Alarm.AlarmGroup"));

			UpdateGrid();

			int timerCount = 0;
			// The interval is 10 * 1000 ms, so the timer fires every ten seconds until it stops
			// itself.
			var guiFixTimer = new Timer(10 * 1000)
			{
				AutoReset = true
			};
			guiFixTimer.Elapsed += (o, args) =>
			{
				Task.Factory.StartNew(() =>
				{
					// On the first tick timerCount is 0 and on the second it is 1, so both
					// rebuild. On the third tick it is 2 and the timer stops, about thirty seconds
					// after construction.
					if (timerCount >= 2)
					{
						guiFixTimer.AutoReset = false;
						guiFixTimer.Stop();
						return;
					}
					// Elapsed runs off the UI thread, so the view work is marshalled to the
					// dispatcher before the collection view is touched.
					Application.Current.Dispatcher.Invoke(() =>
					{
						SortWork();
						UpdateGrid();
					});
					timerCount++;
				});
			};
			guiFixTimer.Start();


		}

		public void UpdateGrid()
		{
			_currentItems.Clear();
			// Lowest Priority comes first, and the newest TimeStamp comes first within a priority.
			// For example, two priority-1 alarms appear with the later one on top, followed by any
			// priority-2 alarm. At most ALARM_VIEW_MAX_ROWS rows are kept.
			_currentItems.AddRange(Alarms.OrderBy(a => a.Alarm.Priority).ThenByDescending(a => a.Alarm.TimeStamp).Take(RcontrolViewModel.ALARM_VIEW_MAX_ROWS));
			AlarmsView.Refresh();
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Return AlarmManager from current module
		/// </summary>
		public AlarmManager GetManager()
		{
			return _am;
		}

		/// <summary>
		/// Sign selected alarms using common sign text and common password
		/// </summary>
		public void SignSelectedAlarms()
		{
			// The dialog receives the underlying alarm objects of the current selection, not their
			// view models.
			var signAlarmView = new SignAlarmView(SelectedAlarms.Select(alarm=>alarm.Alarm).ToList(),IvModel.Provider)
			{
				Owner = Application.Current.MainWindow,
				DataContext = new SignAlarmViewModel()
			};
			signAlarmView.ShowDialog();
			// If the dialog is cancelled, nothing is sent.
			if (!signAlarmView.UserPressedOk) return;
			// The dialog object is passed as the thread argument. The worker reads the alarms,
			// password and sign text from it, so the ControlUnit calls run off the UI thread.
			var signAlarmThread = new Thread(SignThread);
			signAlarmThread.Start(signAlarmView);
		}

        private void SignThread(object v)
        {
            var signView = (SignAlarmView)v;
            foreach (var alarm in signView.Alarms)
            {
                try
                {
                    IProvider provider = IvModel.Provider;
                    // Each alarm gets its own Sign command, addressed by its global unit id and IO
                    // number and carrying its Id, password and sign text.
                    AlarmSectionCommand command = new AlarmSectionCommand(alarm.GlobalUnitId, alarm.IoNumber, M5ServerTypes.Types.AlarmSectionControl.Sign);
                    command.Id = alarm.Id;
                    command.Password = signView.GetPassword;
                    command.SignText = signView.GetSignText;
                    provider.ControlUnit(command);
                }
                catch (Exception ex)
                {
                    // A failed command for one alarm does not stop the remaining alarms.
                    IvModel.Logger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Load alarm texts, alarm references, alarm types and zones from the database
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void LoadDbData()
        {
            // The Synchronized attribute locks the instance, so two loads cannot interleave. The
            // four lists are replaced one after another, not all at once.
            _alarmTextList = IvModel.Provider.GetAlarmTextRefs();
            _iAlarmRefsList = IvModel.Provider.GetIAlarmRefs();
            _iAlarmTypesList = IvModel.Provider.GetIAlarmTypes();
            _alarmZoneList = IvModel.Provider.GetZones();
        }

        /// <summary>
        /// Return alarm sound resource
        /// </summary>
        public byte[] GetAlarmSound(RaAlarm alarm)
        {
            // Returns null when the alarm's type is not found or the types list has not been
            // loaded.
            return GetAlarmType(alarm)?.WavData;
        }

        /// <summary>
        /// The loaded alarm type of the alarm (its name, group, priority and sound), or null
        /// </summary>
        public IAlarmTypesTransferObject GetAlarmType(RaAlarm alarm)
        {
            if (_iAlarmTypesList == null) return null;
            var actualType = alarm.AlarmType;
            // If any bit in the third byte of AlarmType is set, only the low byte is used as the
            // type. For example, 0x010005 gives 0x010000 / 0x10000 = 1, which is greater than 0,
            // so the type becomes 0x05.
            if ((alarm.AlarmType & 0xFF0000) / 0x10000 > 0)
            {
                actualType = alarm.AlarmType & 0xFF;
            }
            // The match requires type, connection and domain together. SingleOrDefault throws if
            // more than one loaded type matches.
            return _iAlarmTypesList.SingleOrDefault(x => x.Type == actualType
                && x.FkConnection ==  alarm.ExtensionNumber
                && x.RaSystem == alarm.DomainId);
        }

        /// <summary>
        /// Set Alarm Area
        /// </summary>
        /// <param name="alarm">Alarm</param>
        public void SetAlarmArea(RaAlarm alarm)
        {
            // Reads AlarmRefs directly, so LoadDbData must have run first. Only input refs match,
            // and the extension number derived from the ref's unit id must also equal the alarm's.
            var alarmRef = AlarmRefs.FirstOrDefault(x =>
            x.Type == (int)M5ServerTypes.Types.AlarmRefType.Input
            && x.FkUnit == alarm.UnitId
            && x.UnitIONumber == alarm.IoNumber
            && M5Converter.UnitIdToExtensionNumber(x.FkUnit) == alarm.ExtensionNumber);
            // With no matching ref, AlarmAreaId keeps its previous value.
            if (alarmRef != null)
            {
                alarm.AlarmAreaId = alarmRef.FkZone;
            }
        }

        /// <summary>
        /// Get Alarm String from DB
        /// </summary>
        public AlarmTextTransferObject GetAlarmText(int connectionId, int unitId, int ioNumber, int alarmType)
        {
            if (_alarmTextList == null || _iAlarmRefsList == null || _alarmTextList.Count == 0)
            {
                return null;
            }

            // Texts are tried in a fixed order of source table numbers: 42 for this exact unit,
            // connection and IO, then 39, then 38, then 43. Only the first three stages require
            // ActionTextType 0.
            var atList = _alarmTextList.Where(ato => ato.ActionTextType == 0 && ato.SourceTableNumber == 42
                                                                     && ato.FkUnit == unitId
                                                                     && ato.FkConnection == connectionId
                                                                     && ato.UnitIONumber == ioNumber);
            // The loop returns the first match; an empty sequence falls through to the next stage.
            foreach (var at in atList)
            {
                return at;
            }
            // The ref is matched on unit and IO number only, without the connection.
            var iAlarmRef = _iAlarmRefsList.FirstOrDefault(aro => aro.FkUnit == unitId && aro.UnitIONumber == ioNumber);
            if (iAlarmRef == null)
            {
                return null;
            }
            atList = _alarmTextList.Where(ato => ato.ActionTextType == 0 && ato.SourceTableNumber == 39
                                                                     && ato.FkSource == iAlarmRef.FkInOutType);
            foreach (var at in atList)
            {
                return at;
            }
            // Matches on Type alone, and the first loaded type wins.
            var iAlarmType = _iAlarmTypesList.FirstOrDefault(at => at.Type == alarmType);
            if (iAlarmType == null)
            {
                return null;
            }
            atList = _alarmTextList.Where(ato => ato.ActionTextType == 0 && ato.SourceTableNumber == 38
                                                                     && ato.FkSource == iAlarmType.Number 
                                                                     && ato.FkConnection == connectionId);
            foreach (var at in atList)
            {
                return at;
            }
            // Last resort: any source-table-43 text for the connection, whatever its
            // ActionTextType. Returns null if there is none.
            return _alarmTextList.FirstOrDefault(ato => ato.FkConnection == connectionId
                                                    && ato.SourceTableNumber == 43);
        }

		internal void SortAlarmGrid()
		{
			// While a delayed rebuild is pending, calls return immediately, so a burst of calls
			// costs one immediate rebuild and one delayed rebuild.
			if (_updateTimer != null) return;
		    Application.Current.Dispatcher.Invoke(() =>
		    {
		        SortWork();
		        UpdateGrid();
		    });
		    // AutoReset is false, so the timer fires only once.
		    _updateTimer = new Timer(RcontrolViewModel.ALARM_VIEW_UPDATE_TIME)
			{
				AutoReset = false
			};
			_updateTimer.Elapsed += (o, args) => Task.Factory.StartNew(() =>
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					SortWork();
					UpdateGrid();
					// The field is cleared on the UI thread after the rebuild, which lets the next
					// SortAlarmGrid call start a new cycle.
					_updateTimer = null;
				});
			});
			_updateTimer?.Start();
		}

		private Timer _updateTimer;

		/// <summary>
		/// Sorts the view by the same keys UpdateGrid orders by, so rows within each group keep
		/// priority-then-newest order.
		/// </summary>
		private void SortWork()
		{
			AlarmsView.SortDescriptions.Clear();
			AlarmsView.SortDescriptions.Add(new SortDescription("Alarm.Priority", ListSortDirection.Ascending));
			AlarmsView.SortDescriptions.Add(new SortDescription("Alarm.TimeStamp", ListSortDirection.Descending));
			AlarmsView.Refresh();
		}
		#endregion

	    private void InitLanguage()
	    {
	        // The display name is fetched from the language service by text number 62100.
	        Name = RcontrolViewModel.LanguageService.GetText(62100);
        }
    }
}
