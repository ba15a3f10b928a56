/*
 * Keeps the drawing-based status view of the control system current: it loads drawings page by
 * page, drops items that have no linked model, builds one status object per drawn model and
 * indexes those statuses by model and by unit id, creates the child view models once, and builds
 * the drawing tree on the UI dispatcher. After loading, provider callbacks update the same
 * statuses. Alarms, events, zone and attendance events are handled on the provider's calling
 * thread. Extra events pass through a blocking queue to a background thread, which parses their
 * comma-separated arguments. The handlers read DomainTable, UnitTable and the view models that
 * LoadDbData fills in, so they rely on a load having run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Proxy;
using static M5ServerTypes.Types;
using M5ServerTypes.Utilities;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Owns no status data itself: every table it fills or reads lives on the view model or in the
    /// static unit status dictionary reached through RcontrolViewModel.GetUnitStatuses.
    /// </summary>
    public class DataManager
    {
        #region Recources and Attributes
        /// <summary>
        /// The view model whose providers, lookup tables, status tables and child view models this
        /// class reads and writes.
        /// </summary>
        private readonly RcontrolViewModel _rvm;
        /// <summary>
        /// Hands extra events from ProviderOnExtraEventAdded (producer) to ExtraEventWorkThread
        /// (consumer); created with no bound, so Add does not block the provider's thread.
        /// </summary>
        private readonly BlockingCollection<ExtraEvent> _extraEventQueue;
        #endregion
        #region Constructor
        /// <summary>
        /// Which provider events get subscribed depends on the ServerInfo flags at construction
        /// time. Extra events need both CanSeeEvents and CanSeeSystem. Alarms depend only on
        /// CanSeeAlarms.
        /// </summary>
        public DataManager(RcontrolViewModel rvm)
        {
            _rvm = rvm;
            _extraEventQueue = new BlockingCollection<ExtraEvent>();
            if (ServerInfo.CanSeeEvents == true)
            {
                _rvm.Provider.EventAdded += ProviderEventAdded;
                _rvm.Provider.AttendanceEventAdded += ProviderOnAttendanceEventAdded;
                _rvm.Provider.ZoneEventAdded += ProviderOnZoneEventAdded;
                if (ServerInfo.CanSeeSystem)
                {
                    // A background thread does not keep the process alive while it sits blocked in
                    // Take.
                    var thd = new Thread(ExtraEventWorkThread)
                    {
                        IsBackground = true
                    };
                    // The consumer is started before the ExtraEventAdded subscription, so it is
                    // already waiting when the first event is queued.
                    thd.Start();
                    _rvm.Provider.ExtraEventAdded += ProviderOnExtraEventAdded;
                }
            }
            if (ServerInfo.CanSeeAlarms)
            {
                _rvm.Provider.AlarmAdded += ProviderAlarmAdded;
            }
        }
        #endregion

        #region Event handling and loading
        /// <summary>
        /// The ApplicationRunning flag is checked only between items, because Take blocks until an
        /// item arrives.
        /// </summary>
        private void ExtraEventWorkThread()
        {
            while (_rvm.ApplicationRunning)
            {
                ExtraEvent ee;
                try
                {
                    // Any exception from Take is swallowed; the thread sleeps 1 ms and tries again
                    // rather than ending.
                    ee = _extraEventQueue.Take();
                }
                catch (Exception)
                {
                    Thread.Sleep(1);
                    continue;
                }
                // The producer enqueues whatever the provider hands over, so a null item is
                // skipped here.
                if (ee == null)
                {
                    continue;
                }
                // Fields are read by position after a plain split with no trimming; "12,,7" gives
                // "12", "" and "7". Event types that match no case below are dropped without any
                // effect.
                string[] args = ee.EventArguments.Split(',');
                switch (ee.EventType)
                {
                    case (int)RaExtraEventType.AttendanceCardIn:
                        {
                            // TryParse already leaves the out value at 0 on failure; the ternary
                            // makes that default explicit, so any empty or non-numeric field reads
                            // as 0.
                            int attendanceId = int.TryParse(args[0], out attendanceId) ? attendanceId : 0;
                            int cardId = int.TryParse(args[2], out cardId) ? cardId : 0;
                            int flag = int.TryParse(args[7], out flag) ? flag : 0;
                            // Field 9 is expected in the compact form GetDateTime reads; a missing
                            // or malformed value falls back to the current time.
                            DateTime runTime = GetDateTime(args[9]);
                            // Every AttendanceStatus whose model id matches is updated, so one
                            // event can touch several statuses.
                            var statusItems = RcontrolViewModel.GetUnitStatuses().Values.OfType<AttendanceStatus>().Where(a => a.GetInnerModel().Id == attendanceId);
                            foreach (var status in statusItems)
                            {
                                // A flag of 0 removes the card; any other value adds it, built
                                // from fields 3, 8, 6, 5 and the parsed time.
                                if (flag == 0)
                                {
                                    status.RemoveCardFromAttendanceList(cardId);
                                }
                                else
                                {
                                    status.AddCardToAttendanceList(new AttendanceStatus.AttendanceCard(cardId, args[3], args[8], args[6], args[5], runTime));
                                }
                            }
                            break;
                        }
                    case (int)RaExtraEventType.AlarmSectionStatusChanged:
                        {
                            // Field 4 is passed on as the warning input of GetAlarmSectionState,
                            // and field 6 is the omit state, which also decides IsConnected.
                            int unitId = int.TryParse(args[0], out unitId) ? unitId : 0;
                            int ioNumber = int.TryParse(args[1], out ioNumber) ? ioNumber : 0;
                            int siArmCount = int.TryParse(args[4], out siArmCount) ? siArmCount : 0;
                            int armError = int.TryParse(args[5], out armError) ? armError : 0;
                            int omit = int.TryParse(args[6], out omit) ? omit : 0;
                            int state = int.TryParse(args[7], out state) ? state : 0;
                            // When field 8 is "?", field 9 (the type name) is used as the display
                            // name instead.
                            string name = args[8].Equals("?") ? args[9] : args[8];
                            string typeName = args[9];
                            // Field 7 is a bit mask: 1 means signed, 2 alarm, 4 alarm normal and
                            // 16 armed; bit 8 is not read. For example, 18 (16 + 2) with omit NONE
                            // and a zero warning gives Alarm, because alarm is tested before
                            // armed.
                            bool alarm = (state & 2) != 0;
                            bool signed = (state & 1) != 0;
                            bool alarmNormal = (state & 4) != 0;
                            bool armed = (state & 16) != 0;
                            AlarmSectionState sectionState = GetAlarmSectionState(omit, alarm, signed, alarmNormal, siArmCount, armError, armed);
                            // Creates the unit's list before the indexer below reads it; if
                            // another thread added the list first, TryAdd just returns false.
                            if (!_rvm.GetUnitIdTableStatuses().ContainsKey(unitId))
                            {
                                _rvm.GetUnitIdTableStatuses().TryAdd(unitId, new List<AbstractUnitStatus>());
                            }
                            var alarmFound = false;

                            var unitStatuses = _rvm.GetUnitIdTableStatuses()[unitId];
                            // Sections are matched within the unit by input port number. A state
                            // of Undetermined, which comes from an omit value GetAlarmSectionState
                            // does not know, is shown as a communication error.
                            foreach (AlarmSectionStatus asStatus in unitStatuses.OfType<AlarmSectionStatus>().Where(asStatus => asStatus.GetInnerModel().InputPortNumber == ioNumber))
                            {
                                alarmFound = true;
                                asStatus.AlarmSectionState = sectionState;
                                asStatus.HasComError = asStatus.AlarmSectionState == AlarmSectionState.Undetermined;
                                if (omit == (int)AlarmSectionOmitState.INPUT_OMIT_NONE)
                                {
                                    asStatus.IsConnected = true;
                                }
                                else
                                {
                                    asStatus.IsConnected = false;
                                }
                            }

                            // With no matching status, the loaded alarm references decide whether
                            // a drawing-less section is created. Without a reference, the event
                            // changes nothing except the recount below.
                            if (alarmFound == false)
                            {
                                var aRef = _rvm.AlarmsViewModel.AlarmRefs.FirstOrDefault(x => x.FkUnit == unitId && x.UnitIONumber == ioNumber && x.Type == (int)AlarmRefType.Input);
                                if (aRef != null)
                                {
                                    CreateDrawingAlarmSection(aRef, unitId, ioNumber, sectionState, omit, name, typeName);
                                }
                            }
                            // Recounted after every section event, whether or not a status
                            // changed.
                            _rvm.NrOfDisconnectedAlarmSections = GetUniqueDisconnectedAlarmSections();
                            break;
                        }
                    case (int)RaExtraEventType.DoorUnitStatusChanged:
                        {
                            int unitId = int.TryParse(args[0], out unitId) ? unitId : 0;
                            // Bits 8–11 of the unit id select the case. For example, 0x1203 &
                            // 0xF00 = 0x200, and shifted right by 8 this gives 2. Values above 2
                            // match no case and the event is ignored.
                            int hardwareVersion = (unitId & 0xF00) >> 8; // Bit 8-11
                            switch (hardwareVersion)
                            {
                                case 0:
                                    {
                                        // Only case 0 carries door flags. Each flag field is true
                                        // when non-zero. Note that field 13 is the keyboard error
                                        // and field 14 is the balanced-input sabotage.
                                        int cerr1 = int.TryParse(args[2], out cerr1) ? cerr1 : 0;
                                        int cerr2 = int.TryParse(args[3], out cerr2) ? cerr2 : 0;
                                        int tamper = int.TryParse(args[4], out tamper) ? tamper : 0;
                                        int stateFlag = int.TryParse(args[5], out stateFlag) ? stateFlag : 0;
                                        int forcedFlag = int.TryParse(args[6], out forcedFlag) ? forcedFlag : 0;
                                        int proppedOpenFlag = int.TryParse(args[7], out proppedOpenFlag) ? proppedOpenFlag : 0;
                                        int localAlarmConFlag = int.TryParse(args[8], out localAlarmConFlag) ? localAlarmConFlag : 0;
                                        int unlockFlag = int.TryParse(args[9], out unlockFlag) ? unlockFlag : 0;
                                        int aggression = int.TryParse(args[10], out aggression) ? aggression : 0;
                                        int bolt = int.TryParse(args[11], out bolt) ? bolt : 0;
                                        int boltError = int.TryParse(args[12], out boltError) ? boltError : 0;
                                        int tamperSabo = int.TryParse(args[14], out tamperSabo) ? tamperSabo : 0;
                                        int keyBoardError = int.TryParse(args[13], out keyBoardError) ? keyBoardError : 0;
                                        // Door statuses are matched by the unit id of their inner
                                        // model, so every drawn instance of that door is updated.
                                        var statusItems = RcontrolViewModel.GetUnitStatuses().Values.OfType<DoorStatus>().Where(doorStatus => doorStatus.GetInnerModel().UnitId == unitId);
                                        foreach (var status in statusItems)
                                        {
                                            status.IsDoorUnLocked = unlockFlag != 0;
                                            status.IsDoorOpen = stateFlag != 0;
                                            status.IsDoorForced = forcedFlag != 0;
                                            status.IsDoorBoltOpen = bolt != 0;
                                            status.HasDoorKeyBoardErrorLimit = keyBoardError != 0;
                                            status.HasDoorThreatAlarm = aggression != 0;
                                            status.IsDoorProppedOpen = proppedOpenFlag != 0;
                                            status.HasDoorBoltFault = boltError != 0;
                                            status.HasLocalAlarmConnected = localAlarmConFlag != 0;
                                            status.HasDoorSabotageOnBalancedInput = tamperSabo != 0;
                                            status.HasDoorSabotageTamper = tamper != 0;
                                        }
                                        // Communication errors go through SetComError, so every
                                        // status registered under this unit id is flagged, not
                                        // only the door statuses.
                                        SetComError(unitId, cerr1, cerr2);
                                        break;
                                    }
                                case 1:
                                    {
                                        // Cases 1 and 2 carry a single communication error field,
                                        // passed as both values so that non-zero still sets the
                                        // flag.
                                        int ce = int.TryParse(args[2], out ce) ? ce : 0;
                                        SetComError(unitId, ce, ce);
                                        break;
                                    }
                                case 2:
                                    {
                                        int ce = int.TryParse(args[2], out ce) ? ce : 0;
                                        SetComError(unitId, ce, ce);
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// This method removes drawingItems, if they have no reference to a certain unit.
        /// </summary>
        private void RemoveEmptyDrawingItems(IEnumerable<DrawingModel> drawings)
        {
            // An item is removed when its type-specific model is null. Items of any type not
            // tested below keep a null inner and are removed too.
            foreach (var dm in drawings)
            {
                // Removals are collected first, because removing from dm.Items inside the foreach
                // over it would break that enumeration.
                var tempItems = new List<DrawingItemModel>();
                foreach (var im in dm.Items)
                {
                    BaseModel inner = null;

                    if (im is DrawingAlarmSectionModel)
                    {
                        inner = ((DrawingAlarmSectionModel)im).AlarmSection;
                    }
                    if (im is DrawingAlarmAreaModel)
                    {
                        inner = ((DrawingAlarmAreaModel)im).AlarmArea;
                    }
                    if (im is DrawingDoorModel)
                    {
                        inner = ((DrawingDoorModel)im).Unit;
                    }
                    if (im is DrawingAttendanceAreaModel)
                    {
                        inner = ((DrawingAttendanceAreaModel)im).AttendanceArea;
                    }
                    if (im is DrawingCameraModel)
                    {
                        inner = ((DrawingCameraModel)im).Camera;
                    }
                    // Link items never set inner. A link is kept only when its target drawing is
                    // in this same set, so links with no target or with an unloaded target are
                    // removed. SingleOrDefault throws on duplicate drawing ids.
                    if (im is DrawingLinkToDrawingModel)
                    {
                        var refDrawingModel = ((DrawingLinkToDrawingModel)im).ReferencedDrawing;
                        if (refDrawingModel != null)
                        {
                            if (drawings.SingleOrDefault(x => x.Id == refDrawingModel.Id) != null)
                            {
                                continue;
                            }
                        }
                    }
                    if (inner == null)
                    {
                        tempItems.Add(im);
                    }
                }
                foreach (var im in tempItems)
                {
                    dm.Items.Remove(im);
                }
            }
        }

        /// <summary>
        /// load all Drawings from M5as DB by chunks, because a lot of drawings are so heavy, that loading all at one time would crash the application.
        /// indeed this takes a bit longer, but is accurate.
        /// </summary>
        /// <returns>Returns DrawingModels</returns>
        private ObservableCollection<DrawingModel> LoadDrawingsByPaging()
        {
            var drawings = new ObservableCollection<DrawingModel>();
            ObservableCollection<DrawingModel> newdrawings;
            // Rows are 1-based and fetched 100 at a time. With 250 drawings, the calls start at
            // rows 1, 101, 201 and 251, and the fourth call returns nothing and ends the loop.
            var startRow = 1;
            const int CHUNKSIZE = 100;
            do
            {
                newdrawings = _rvm.DrawingProvider.GetAllRControlDrawings(startRow, CHUNKSIZE);
                startRow += CHUNKSIZE;
                // A null or empty page ends paging; any page with rows is appended to the result.
                if (newdrawings != null && newdrawings.Count != 0)
                {
                    drawings.AddRange(newdrawings);
                }
                else break;
            } while (newdrawings != null);

            return drawings;
        }


        /// <summary>
        /// Synchronized locks on this instance, so two loads cannot interleave. The steps run in
        /// order: drawings, pruning, tables, statuses, view models, child loads, lookup tables,
        /// then the tree.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void LoadDbData(ObservableCollection<DrawingModel> loadedDrawings = null)
        {
            // create structures if loaded for the first time
            _rvm.Drawings = loadedDrawings ?? LoadDrawingsByPaging();
            // Pruning comes before the link list and the statuses, so removed items get neither.
            RemoveEmptyDrawingItems(_rvm.Drawings);
            if (_rvm.DuM == null)
            {
                // The mapper and the view models below are created only on the first load; a
                // reload reuses them, which keeps references such as EventViews valid.
                _rvm.DuM = new DrawingUnitMapper(_rvm);
            }
            // Built after pruning, so it holds only links whose target drawing was loaded.
            _rvm.LinkedDrawingItems = _rvm.Drawings.SelectMany(dm => dm.Items.OfType<DrawingLinkToDrawingModel>()).ToList();
            // drawing structures
            _rvm.DrawingTable = _rvm.Drawings.ToDictionary(d => d.Id, d => d);
            // unit structures
            InitUnitStatuses();

            // create viewModels if loaded for the first time
            if (_rvm.ScenariosViewModel == null)
            {
                // The scenarios view model is created before the system view model, whose
                // constructor takes it.
                _rvm.ScenariosViewModel = new ScenariosViewModel(_rvm.AppConfig, _rvm);
            }
            if (_rvm.AlarmsViewModel == null)
            {
                _rvm.AlarmsViewModel = new AlarmsViewModel(_rvm);
            }
            if (_rvm.SystemViewModel == null)
            {
                _rvm.SystemViewModel = new SystemViewModel(_rvm, _rvm.ScenariosViewModel);
            }
            if (_rvm.EventsViewModel == null)
            {
                _rvm.EventsViewModel = new EventsViewModel(_rvm);
            }
            if (_rvm.EventViews == null)
            {
                // Filled only after all four view models exist, so the list holds no nulls.
                _rvm.EventViews = new ObservableCollection<dynamic>
                {
                    _rvm.AlarmsViewModel,
                    _rvm.EventsViewModel,
                    _rvm.SystemViewModel,
                    _rvm.ScenariosViewModel,
                };
            }
            if (_rvm.MenuControlViewModel == null)
            {
                _rvm.MenuControlViewModel = new MenuControlViewModel(_rvm);
            }
            if (_rvm.DrawingTreeViewModel == null)
            {
                _rvm.DrawingTreeViewModel = new DrawingTreeViewModel(_rvm);
            }

            // initial or maintenance of database
            _rvm.AlarmsViewModel.LoadDbData();
            _rvm.SystemViewModel.LoadDbData();
            _rvm.EventsViewModel.LoadDbData();

            // These tables feed the name and position lookups in the alarm and event handlers. A
            // duplicate domain id or unit id throws in ToDictionary.
            _rvm.DomainTable = _rvm.Provider.GetAllDomains().ToDictionary(d => d.Id, d => d);
            _rvm.UnitTable = _rvm.Provider.GetAllUnits().ToDictionary(d => d.UnitId, d => d);
            
            // The tree is made of WPF TreeViewItem controls, which belong to the UI thread. Invoke
            // blocks this thread until the tree has been replaced.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Clearing first makes a reload replace the tree instead of adding a second root.
                _rvm.DrawingTreeViewModel.DrawingRoot.Clear();
                _rvm.DrawingTree = CreateDrawingTree();
                _rvm.DrawingTreeViewModel.DrawingRoot.Add(_rvm.DrawingTree);
            });
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Plain string concatenation of the three numbers with no separator; for example, 2, 105
        /// and 3 give "21053".
        /// </summary>
        internal string GetAlarmSectionKey(AlarmSectionModel am)
        {
            return am.CentralUnitConnectionId.ToString() + am.UnitId + am.InputPortNumber;
        }

        /// <summary>
        /// returns number of unique alarmSections from UnitStatuses 
        /// </summary>
        /// <returns></returns>
        internal int GetUniqueNrAlarmSections()
        {
            // Statuses sharing a key are counted once; the first status seen for a key is the one
            // kept.
            Dictionary<string, AlarmSectionStatus> uniqueAlarmSections = new Dictionary<string, AlarmSectionStatus>();
            foreach (AlarmSectionStatus alarmSectionStatus in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmSectionStatus>())
            {
                var key = GetAlarmSectionKey(alarmSectionStatus.GetInnerModel());
                if (!uniqueAlarmSections.ContainsKey(key))
                {
                    uniqueAlarmSections.Add(key, alarmSectionStatus);
                }
            }
            return uniqueAlarmSections.Count;
        }

        /// <summary>
        /// Same counting as GetUniqueNrAlarmSections but limited to sections with IsConnected
        /// false. Sections created by CreateDrawingAlarmSection are included, because they are in
        /// the same dictionary.
        /// </summary>
        internal int GetUniqueDisconnectedAlarmSections()
        {
            Dictionary<string, AlarmSectionStatus> uniqueAlarmSections = new Dictionary<string, AlarmSectionStatus>();
            foreach (AlarmSectionStatus alarmSectionStatus in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmSectionStatus>().Where(x => x.IsConnected == false))
            {
                var key = GetAlarmSectionKey(alarmSectionStatus.GetInnerModel());
                if (!uniqueAlarmSections.ContainsKey(key))
                {
                    uniqueAlarmSections.Add(key, alarmSectionStatus);
                }
            }
            return uniqueAlarmSections.Count;
        }


        /// <summary>
        /// Counts alarm areas whose IsArmed is false, one per inner model id.
        /// </summary>
        internal int GetUniqueDisconnectedAlarmAreas()
        {
            var uniqueAlarmAreas = new Dictionary<int, AlarmAreaStatus>();
            // The Where filters are evaluated lazily inside the foreach, so an id added in an
            // earlier pass is filtered out on later ones.
            foreach (var alarmAreaStatus in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>().Where(x => x.IsArmed == false).Where(alarmAreaStatus => !uniqueAlarmAreas.ContainsKey(alarmAreaStatus.GetInnerModel().Id)))
            {
                uniqueAlarmAreas.Add(alarmAreaStatus.GetInnerModel().Id, alarmAreaStatus);
            }
            return uniqueAlarmAreas.Count;
        }

        internal int GetNrOfAlarms()
        {
            return _rvm.AlarmsViewModel.Alarms.Count;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the unit's list on first use, so every caller can append without checking first.
        /// </summary>
        private void AddToUnitIdTableStatuses(int unitId, AbstractUnitStatus status)
        {
            ConcurrentDictionary<int, List<AbstractUnitStatus>> unitIdStatuses = _rvm.GetUnitIdTableStatuses();
            if (!unitIdStatuses.ContainsKey(unitId))
            {
                unitIdStatuses.TryAdd(unitId, new List<AbstractUnitStatus>());
            }
            unitIdStatuses[unitId].Add(status);
        }

        /// <summary>
        /// Reads a fixed-width stamp: a four-digit year, then two digits each for month, day, hour,
        /// minute and second. Characters after the fourteenth are ignored. Null or empty returns
        /// the current time without logging.
        /// </summary>
        private DateTime GetDateTime(string param)
        {
            if (string.IsNullOrEmpty(param))
            {
                return DateTime.Now;
            }
            try
            {
                // A string shorter than 14 characters makes Substring throw. A part that fails to
                // parse becomes 0, and a month or day of 0 makes the DateTime constructor throw.
                // Both cases are caught, logged, and return the current time.
                int y = int.TryParse(param.Substring(0, 4), out y) ? y : 0;
                int m = int.TryParse(param.Substring(4, 2), out m) ? m : 0;
                int d = int.TryParse(param.Substring(6, 2), out d) ? d : 0;
                int hh = int.TryParse(param.Substring(8, 2), out hh) ? hh : 0;
                int mm = int.TryParse(param.Substring(10, 2), out mm) ? mm : 0;
                int ss = int.TryParse(param.Substring(12, 2), out ss) ? ss : 0;
                return new DateTime(y, m, d, hh, mm, ss);
            }
            catch (Exception x)
            {
                _rvm.Logger.Error("GetDateTime( " + param + " ) exception: \n" + x);
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Here we initialize all status objects. Depending on unit type we create instances of UnitStatus 
        /// and map them to unit objects. Also instances of DrawingItemStatus for each Drawing item, 
        /// </summary>
        private void InitUnitStatuses()
        {
            // All tables are cleared first, so statuses from a previous load do not survive a
            // reload.
            ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses = RcontrolViewModel.GetUnitStatuses();
            unitStatuses.Clear();
            _rvm.GetUnitIdTableStatuses().Clear();
            _rvm.GetDrawingAlarmAreaTable().Clear();
            _rvm.GetDrawingAlarmSectionTable().Clear();
            _rvm.GetDrawingAttendanceTable().Clear();
            _rvm.GetDrawingCameraTable().Clear();
            _rvm.GetDrawingDoorTable().Clear();
            _rvm.GetDrawingLinkTable().Clear();
            // Items already handled, so an item object is given a status only once.
            var handledItems = new Dictionary<DrawingItemModel, DrawingItemModel>();
            foreach (var drawing in _rvm.Drawings)
            {
                // Null items are skipped. Items whose model is null get no status but are still
                // marked as handled.
                foreach (var drawingItemModel in drawing.Items.Where(drawingItemModel => drawingItemModel != null && !handledItems.ContainsKey(drawingItemModel)))
                {
                    if (drawingItemModel is DrawingDoorModel && ((DrawingDoorModel)drawingItemModel).Unit != null)
                    {
                        var inner = ((DrawingDoorModel)drawingItemModel).Unit;
                        var status = new DoorStatus(drawingItemModel, drawing, RcontrolViewModel.LanguageService);
                        // TryAdd keeps only the first status for a given inner model, while the
                        // unit id list below receives every status whatever TryAdd returned.
                        unitStatuses.TryAdd(inner, status);
                        AddToUnitIdTableStatuses(inner.UnitId, status);
                        _rvm.GetDrawingDoorTable().TryAdd(drawingItemModel.Id, (DrawingDoorModel)drawingItemModel);
                    }
                    else if (drawingItemModel is DrawingAlarmAreaModel && ((DrawingAlarmAreaModel)drawingItemModel).AlarmArea != null)
                    {
                        var inner = ((DrawingAlarmAreaModel)drawingItemModel).AlarmArea;
                        var status = new AlarmAreaStatus(drawingItemModel, drawing, RcontrolViewModel.LanguageService);
                        unitStatuses.TryAdd(inner, status);
                        AddToUnitIdTableStatuses(inner.UnitId, status);
                        _rvm.GetDrawingAlarmAreaTable().TryAdd(drawingItemModel.Id, (DrawingAlarmAreaModel)drawingItemModel);
                    }
                    else if (drawingItemModel is DrawingAlarmSectionModel && ((DrawingAlarmSectionModel)drawingItemModel).AlarmSection != null)
                    {
                        var inner = ((DrawingAlarmSectionModel)drawingItemModel).AlarmSection;
                        var status = new AlarmSectionStatus(drawingItemModel, drawing, RcontrolViewModel.LanguageService);
                        unitStatuses.TryAdd(inner, status);
                        AddToUnitIdTableStatuses(inner.UnitId, status);
                        _rvm.GetDrawingAlarmSectionTable().TryAdd(drawingItemModel.Id, (DrawingAlarmSectionModel)drawingItemModel);
                    }
                    else if (drawingItemModel is DrawingAttendanceAreaModel && ((DrawingAttendanceAreaModel)drawingItemModel).AttendanceArea != null)
                    {
                        var inner = ((DrawingAttendanceAreaModel)drawingItemModel).AttendanceArea;
                        var status = new AttendanceStatus(drawingItemModel, drawing, RcontrolViewModel.LanguageService);
                        unitStatuses.TryAdd(inner, status);
                        AddToUnitIdTableStatuses(inner.UnitId, status);
                        _rvm.GetDrawingAttendanceTable().TryAdd(drawingItemModel.Id, (DrawingAttendanceAreaModel)drawingItemModel);
                    }
                    else if (drawingItemModel is DrawingCameraModel && ((DrawingCameraModel)drawingItemModel).Camera != null)
                    {
                        // Cameras and links are keyed in the status dictionary but not added to
                        // the unit id table, so SetComError never reaches them.
                        unitStatuses.TryAdd(((DrawingCameraModel)drawingItemModel).Camera, new CameraStatus(drawingItemModel, drawing, RcontrolViewModel.LanguageService));
                        _rvm.GetDrawingCameraTable().TryAdd(drawingItemModel.Id, (DrawingCameraModel)drawingItemModel);
                    }
                    else if (drawingItemModel is DrawingLinkToDrawingModel && ((DrawingLinkToDrawingModel)drawingItemModel).ReferencedDrawing != null)
                    {
                        // A link has no unit model, so the drawing item itself serves as its key.
                        unitStatuses.TryAdd(drawingItemModel, new DrawingLinkStatus(drawingItemModel, drawing, RcontrolViewModel.LanguageService));
                        _rvm.GetDrawingLinkTable().TryAdd(drawingItemModel.Id, (DrawingLinkToDrawingModel)drawingItemModel);
                    }
                    handledItems.Add(drawingItemModel, drawingItemModel);
                }
            }
            _rvm.Logger.Debug("Number of loaded status objects: " + unitStatuses.Count);
        }

        private TreeViewItem CreateDrawingTree()
        {
            if (_rvm.Drawings == null)
            {
                return null;
            }
            // All nodes are built before linking, so a parent listed after its child can still be
            // found.
            var nodes = _rvm.Drawings.ToDictionary(dm => dm.Id, dm => new TreeViewItem { Header = dm.Name, Tag = dm });
            var root = new TreeViewItem { Header = RcontrolViewModel.LanguageService.GetText(62085) };
            // Children at every level are sorted by header text in ascending order.
            root.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));
            foreach (var dm in _rvm.Drawings)
            {
                if (nodes.ContainsKey(dm.Id))
                {
                    var newNode = nodes[dm.Id];
                    newNode.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));
                    // A parent id of -1 or 0, or a parent that was not loaded, puts the drawing at
                    // the top level. The Contains checks stop a node from being added twice.
                    if ((dm.ParentModelId == -1 || dm.ParentModelId == 0 || !nodes.ContainsKey(dm.ParentModelId)) && !root.Items.Contains(newNode))
                    {
                        root.Items.Add(newNode);
                        root.Items.Refresh();
                    }
                    else if (nodes.ContainsKey(dm.ParentModelId))
                    {
                        var parentNode = nodes[dm.ParentModelId];
                        if (!parentNode.Items.Contains(newNode))
                        {
                            parentNode.Items.Add(newNode);
                            parentNode.Items.Refresh();
                        }
                    }
                }
            }
            return root;
        }

        private void ProviderAlarmAdded(object sender, RaAlarm a)
        {
            // The raw provider fields are logged before enrichment, so the logged domain name is
            // the one the provider sent.
            var logStr = string.Format("AlarmType={0} AlarmText={1} AlarmTypeText={2} AlarmAreaId={3} AlarmGroup={4} AlarmOptions={5} AlarmState={6} UnitId={7} UnitNumber={8} GlobalUnitId={9} GlobalUnitNumber={10} ExtensionNumber={11} IO-Number={12} DomainName={13} NeedSigning={14} NeedPassword={15}",
                a.AlarmType, a.AlarmText, a.AlarmTypeText, a.AlarmAreaId, a.AlarmGroup, a.AlarmOptions, a.AlarmState, a.UnitId, a.UnitNumber, a.GlobalUnitId, a.GlobalUnitNumber, a.ExtensionNumber, a.IoNumber, a.DomainName, a.NeedSigning, a.NeedPassword);
            if (_rvm.Logger != null)
            {
                _rvm.Logger.Info(logStr);
            }
            // Domain and unit names come from the tables built in LoadDbData. The unit is looked
            // up by UnitId first, then by GlobalUnitId.
            if (_rvm.DomainTable.ContainsKey(a.DomainId))
            {
                a.DomainName = _rvm.DomainTable[a.DomainId].Name;
            }
            if (_rvm.UnitTable.ContainsKey(a.UnitId))
            {
                a.UnitName = _rvm.UnitTable[a.UnitId].Name;
                a.Position = _rvm.UnitTable[a.UnitId].Position;
            }
            else if (_rvm.UnitTable.ContainsKey(a.GlobalUnitId))
            {
                a.UnitName = _rvm.UnitTable[a.GlobalUnitId].Name;
                a.Position = _rvm.UnitTable[a.GlobalUnitId].Position;
            }
            // The alarm type's name, group and priority (a lower number is more urgent, as the
            // alarm list sorts) come from the loaded alarm types.
            var alarmType = _rvm.AlarmsViewModel.GetAlarmType(a);
            if (alarmType != null)
            {
                a.AlarmTypeText = alarmType.Name;
                a.AlarmGroup = alarmType.AlarmGroupName;
                a.Priority = (RaEvent.Prio)alarmType.AlarmPriority;
            }
            // The alarm is handed to the manager only after enrichment, and the grid is sorted
            // again after each alarm.
            _rvm.AlarmsViewModel.GetManager().ManageAlarm(a);
            _rvm.AlarmsViewModel.SortAlarmGrid();
        }

        private void ProviderEventAdded(object sender, RaEvent e)
        {
            var logStr = string.Format("EventType={0} Msg={1} Options={2} UnitId={3} UnitNumber={4} GlobalUnitNumber={5} ExtensionNumber={6} IO-Number={7} DomainName={8}",
                e.EventType, e.Message, e.EvOptions, e.UnitId, e.UnitNumber, e.GlobalUnitNumber, e.ExtensionNumber, e.IoNumber, e.DomainName);
            if (_rvm.Logger != null)
            {
                _rvm.Logger.Info(logStr);
            }

            if (_rvm.DomainTable.ContainsKey(e.DomainId))
            {
                e.DomainName = _rvm.DomainTable[e.DomainId].Name;
            }
            if (_rvm.UnitTable.ContainsKey(e.UnitId))
            {
                e.UnitName = _rvm.UnitTable[e.UnitId].Name;
                e.Position = _rvm.UnitTable[e.UnitId].Position;
            }
            // UnitName and Position must be non-null strings, since Equals is called on them. With
            // a name and a position, the text is "name (position)". With only a name, it is the
            // name. With only a position, it is "(position)". With neither, it is "-".
            if (e.UnitName.Equals("") && e.Position.Equals(""))
                e.DisplayUnitNumber = "-";
            else if (!e.UnitName.Equals("") && !e.Position.Equals(""))
                e.DisplayUnitNumber = e.UnitName + " ("+e.Position+")";
            else if (!e.UnitName.Equals("") && e.Position.Equals(""))
                e.DisplayUnitNumber = e.UnitName + "";
            else if (e.UnitName.Equals("") && !e.Position.Equals(""))
                e.DisplayUnitNumber = "(" + e.Position + ")";
            // Unlike alarms, there is no GlobalUnitId fallback here before the event is passed to
            // the manager.
            _rvm.EventsViewModel.GetManager().ManageEvent(e);
        }

        /// <summary>
        /// Called from the worker thread when a section event matches no status. It builds a
        /// section that belongs to no drawing, with id and DrawingId -1 and position 0,0, so it
        /// shows up only in the system list.
        /// </summary>
        private void CreateDrawingAlarmSection(IAlarmRefsTransferObject aRef, int unitId, int ioNumber, AlarmSectionState sectionState, int omit, string name, string typeName)
        {
            var alarmSectionDM = new DrawingAlarmSectionModel()
            {
                Name = name,
                AlarmSection = new AlarmSectionModel()
                {
                    UnitId = unitId,
                    AlarmAddress = aRef.AlarmAddress,
                    CentralUnitConnectionId = M5Converter.UnitIdToExtensionNumber(unitId),
                    InputPortNumber = ioNumber,
                    Name = name,
                    TypeName = typeName
                },
                AllowIncludeSection = new BoolPropertyModel(),
                AllowOmitSectionPermanently = new BoolPropertyModel(),
                AllowOmitSectionResuming = new BoolPropertyModel(),
                AllowOmitSectionUntilAlarmOn = new BoolPropertyModel(),
                AllowOmitSectionUntilNextAlarmOn = new BoolPropertyModel(),
                AllowResetSectionAfterAlarm = new BoolPropertyModel(),
                Description = "?",
                DrawingId = -1,
                Id = -1,
                ShowAlarmAddressOnDrawing = new BoolPropertyModel(),
                ShowNameOnDrawing = new BoolPropertyModel(),
                X = 0,
                Y = 0
            };
            // Its initial state, communication error and connection flag are set with the same
            // rules the worker thread applies to existing sections.
            var alarmSectionStatus = new AlarmSectionStatus(alarmSectionDM, null, RcontrolViewModel.LanguageService) { AlarmSectionState = sectionState, HasComError = sectionState == AlarmSectionState.Undetermined, IsConnected = omit == (int)AlarmSectionOmitState.INPUT_OMIT_NONE };
            RcontrolViewModel.GetUnitStatuses().TryAdd(alarmSectionDM.AlarmSection, alarmSectionStatus);
            // Registered under the unit id, so the next event for the same unit and port finds
            // this status and does not create another.
            AddToUnitIdTableStatuses(alarmSectionDM.AlarmSection.UnitId, alarmSectionStatus);
            // All such sections share the key -1, so TryAdd succeeds only for the first one.
            _rvm.GetDrawingAlarmSectionTable().TryAdd(alarmSectionDM.Id, alarmSectionDM);
            _rvm.SystemViewModel.Items.Add(new StatusItem(alarmSectionStatus, alarmSectionDM.AlarmSection, _rvm));
            // The page and filter reset run on the UI thread through Invoke, because this method
            // runs on the worker thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _rvm.SystemViewModel.CurrentPage = 0;
                _rvm.SystemViewModel.FilterString = "AllFilter";
                _rvm.SystemViewModel.UpdatePage(_rvm.SystemViewModel.FilterString, 0);
            });
        }

        private AlarmSectionState GetAlarmSectionState(int omit, bool alarm, bool signed, bool alarmNormal, int warnState, int armingError, bool armed)
        {
            var state = AlarmSectionState.Undetermined;
            // An omit value not listed here leaves the result Undetermined, which callers show as
            // a communication error.
            switch (omit)
            {
                case (int)AlarmSectionOmitState.INPUT_OMIT_RETURN:
                    state = AlarmSectionState.Omitted;
                    break;
                case (int)AlarmSectionOmitState.INPUT_OMIT_ZONEON:
                    state = AlarmSectionState.OmittedSmal;
                    break;
                case (int)AlarmSectionOmitState.INPUT_OMIT_ZONEON_DIR:
                    state = AlarmSectionState.OmittedTill;
                    break;
                case (int)AlarmSectionOmitState.INPUT_OMIT_INFINITE:
                    state = AlarmSectionState.OmittedPermanent;
                    break;
                // With nothing omitted, the first test that holds decides the state: alarm (signed
                // or not), alarm normal, a non-zero warning value, arming error 3, armed, and
                // disarmed as the last resort. For example, arming error 3 together with armed
                // gives DoorOpen.
                case (int)AlarmSectionOmitState.INPUT_OMIT_NONE:
                    if (alarm)
                    {
                        state = !signed ? AlarmSectionState.Alarm : AlarmSectionState.AlarmSigned;
                        break;
                    }
                    else if (alarmNormal)
                    {
                        state = AlarmSectionState.AlarmNormal;
                        break;
                    }
                    else if (warnState != 0)
                    {
                        state = AlarmSectionState.Warning;
                        break;
                    }
                    else if (armingError == 3)
                    {
                        state = AlarmSectionState.DoorOpen;
                        break;
                    }
                    else if (armed)
                    {
                        state = AlarmSectionState.Armed;
                        break;
                    }
                    state = AlarmSectionState.Disarmed;
                    break;
            }
            return state;
        }


        private void ProviderOnZoneEventAdded(object sender, RaAlarmAreaEvent e)
        {
            var logStr = string.Format("ZoneNumber={0} AlarmAreaState={1} AlarmOnOptions={2} ArmingError={3} DepZoneNr={4} AlarmStateParams={5}",
                e.ZoneNumber, e.AlarmAreaState, e.AlarmOnOptions, e.ArmingError, e.DepZoneNr, e.AlarmStateParams);
            if (_rvm.Logger != null)
            {
                _rvm.Logger.Info(logStr);
            }
            // Areas are matched by inner model id against the zone number. Bit 0 of
            // AlarmStateParams sets AlarmOn. Arming errors 0 and 1 do not count as errors.
            foreach (AlarmAreaStatus aas in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>().Where(aas => aas.GetInnerModel().Id == e.ZoneNumber))
            {
                aas.AlarmOn = (e.AlarmStateParams & 1) != 0;
                aas.ArmErrorNumber = e.ArmingError;
                aas.HasArmError = e.ArmingError > 1;
                aas.ArmState = (ArmState)e.AlarmAreaState;
            }
            // The count and the manager's area and link statuses are refreshed after the statuses
            // change, so those totals reflect this event.
            _rvm.NrOfDisconnectedAlarmAreas = GetUniqueDisconnectedAlarmAreas();
            _rvm.AlarmsViewModel.GetManager().UpdateAlarmAreaStatuses();
            _rvm.AlarmsViewModel.GetManager().UpdateDrawingLinkStatuses();
        }

        /// <summary>
        /// Only logs and enqueues; parsing and any UI dispatch happen on ExtraEventWorkThread, not
        /// on the provider's thread.
        /// </summary>
        private void ProviderOnExtraEventAdded(object sender, ExtraEvent extraEvent)
        {
            var logStr = string.Format("EventType={0} EventArguments={1}",
                extraEvent.EventType, extraEvent.EventArguments);
            if (_rvm.Logger != null)
            {
                _rvm.Logger.Info(logStr);
            }
            if (_extraEventQueue != null)
            {
                _extraEventQueue.Add(extraEvent);
            }
        }

        private void ProviderOnAttendanceEventAdded(object sender, RaAttendanceEvent att)
        {
            var logStr = string.Format("ZoneNumber={0} BtLevelHigh={1} BtLevelNotZero={2} BtMaxStayTimeAlarm={3} BtStoppedAntiPassback={4} BtStoppedCount={5} DwCount={6} DwTotalInCount={7} BstrZeroTime={8}",
                att.MoveZoneNumber, att.BtLevelHigh, att.BtLevelNotZero, att.BtMaxStayTimeAlarm, att.BtStoppedAntiPassback, att.BtStoppedCount, att.DwCount, att.DwTotalInCount, att.BstrZeroTime);
            if (_rvm.Logger != null)
            {
                _rvm.Logger.Info(logStr);
            }
            // Attendance areas are matched by model id against MoveZoneNumber. An empty reset time
            // becomes the current time. The counter counts as stopped only when BtStoppedCount is
            // exactly 1, and the area is empty only when BtLevelNotZero is 0.
            foreach (var a in RcontrolViewModel.GetUnitStatuses().Values.OfType<AttendanceStatus>().Where(a => a.GetInnerModel().Id == att.MoveZoneNumber))
            {
                a.TimeOfReset = GetDateTime(att.BstrZeroTime);
                a.NumberOfCardsInArea = att.DwCount;
                a.NumberOfPassagesFromReset = att.DwTotalInCount;
                a.HasCounterStopped = att.BtStoppedCount == 1;
                a.IsAreaEmpty = att.BtLevelNotZero == 0;
                a.BtMaxStayTimeAlarm = att.BtMaxStayTimeAlarm;
                a.BtStoppedAntiPassback = att.BtStoppedAntiPassback;
                a.BtLevelHigh = att.BtLevelHigh;
            }
        }

        /// <summary>
        /// An unknown unit id changes nothing. Otherwise every status registered under the unit is
        /// flagged when either value is non-zero; for example, (0, 2) sets the flag and (0, 0)
        /// clears it.
        /// </summary>
        private void SetComError(int unitId, int cerr1, int cerr2)
        {
            if (!_rvm.GetUnitIdTableStatuses().ContainsKey(unitId))
            {
                return;
            }
            foreach (AbstractUnitStatus status in _rvm.GetUnitIdTableStatuses()[unitId])
            {
                status.HasComError = (cerr1 != 0 || cerr2 != 0);
            }
        }
        #endregion
    }
}
