using DaldaLia.M5.RcardService.Proxy;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using M5ServerTypes;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using Application = System.Windows.Application;
using DrawingModel = DaldaLia.M5.RcardModel.DrawingModel;

// ReSharper disable PossibleMultipleEnumeration

namespace DaldaLia.M5.RControl
{
    public class AlarmManager
    {
        private readonly AlarmsViewModel _avModel;
        private readonly BlockingCollection<RaAlarm> _alarmQueue;

        public AlarmManager(AlarmsViewModel avModel)
        {
            _avModel = avModel;
            _alarmQueue = new BlockingCollection<RaAlarm>();
            var t    = new Thread(WorkThread) { IsBackground = true };
            t.Start();
        }

        private void WorkThread()
        {
            // Loop as long as application is running
            while (_avModel.IvModel.ApplicationRunning)
            {
                RaAlarm alarm;

                // Get alarm from blocking queue (will block if we encounter an empty queue)
                try
                {
                    // Take blocks until an alarm is queued. An exception (for example after the
                    // collection is disposed) is swallowed with a short sleep, so the loop only
                    // ends when ApplicationRunning turns false.
                    alarm = _alarmQueue.Take();
                }
                catch (Exception)
                {
                    Thread.Sleep(1);
                    continue;
                }

                // Only manage alarm if we actually got one
                if (alarm != null)
                {
                    // Update the AlarmArea with the alarm information
                    _avModel.SetAlarmArea(alarm);

                    // Get the units connected to the alarm
                    var affectedUnits = (UpdateUnitStatuses(alarm) ?? Enumerable.Empty<AbstractUnitStatus>()).ToList();

                    // Handle different alarm states
                    switch ((Types.AlarmState)alarm.AlarmState)
                    {
                        case Types.AlarmState.ActiveFollowedByNormal:
                        case Types.AlarmState.NotActive:
                            // Nothing should be done if the alarm is NOT active

                            // But the Gui alarm should be removed...
                            // Remove any removable alarms by invoking the separate Dispatcher/Gui thread
                            foreach (AlarmViewModel avm in GetRemovableAlarms(alarm.Id))
                            {
                                // Alarms is bound to the GUI, so it is changed on the dispatcher
                                // thread. Invoke waits, so each removal finishes before the next
                                // one starts.
                                Application.Current.Dispatcher.Invoke(() => _avModel.Alarms.Remove(avm));
                                avm.Dispose();
                            }
                            break;

                        case Types.AlarmState.OffNormal:
                        case Types.AlarmState.NoChangeInAlarmState:
                        case Types.AlarmState.Active:
                        case Types.AlarmState.Signed:
                        case Types.AlarmState.NoPassword:
                        case Types.AlarmState.Cancelled:
                            // Check if the alarm already exists in the alarm list and update it
                            if (!AlarmExistsAndUpdate(alarm))
                            {
                                // Only add alarms that should be displayed in the GUI
                                if (alarm.DisplayInGui)
                                {
                                    Application.Current.Dispatcher.Invoke(() => _avModel.Alarms.Add(new AlarmViewModel(alarm, _avModel.IvModel)));
                                }

                                // Get drawings that contain unit sending alarm
                                var drawings = _avModel.IvModel.DuM.GetDrawingsContainingUnit(alarm).ToList();

                                // Only show drawings if any exist
                                if (drawings.Count != 0)
                                {
                                    var drawingToBeShown = _avModel.IvModel.FilterDrawing(drawings);

                                    // The drawing is only brought up when some unit status
                                    // changed. Light and sound still fire whenever a drawing
                                    // contains the unit.
                                    if (affectedUnits.Count != 0)
                                    {
                                        _avModel.IvModel.DisplayDrawing(drawingToBeShown);
                                    }

                                    _avModel.IvModel.ShowLightAlarmNotification();
                                    _avModel.IvModel.PlaySoundAlarmNotification(alarm);

                                    // Check if printing is activated
                                    if (_avModel.IvModel.AutomaticAlarmPrintout && affectedUnits.Count != 0 && drawingToBeShown != null)
                                    {
                                        // Find the first (if an alarm is affecting multiple units inthe same drawing, 
                                        // we chose the first one in the list, if there are multiple matches. if no match we chose first.
                                        AbstractUnitStatus unitStatus = affectedUnits.FirstOrDefault(us => drawingToBeShown.Items.Any(di => ReferenceEquals(us.DrawingItem, di))) ?? affectedUnits[0];

                                        if (unitStatus != null && unitStatus.Drawing != null)
                                        {
                                            // Print the alarm (Method will print either a sectionAlarmView or a drawingAlarmView)
                                            AlarmPrinter.Print(alarm, unitStatus, unitStatus.Drawing, _avModel.AlarmRefs, _avModel.Zones, _avModel.IvModel);
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    // These counters are recomputed after every alarm, so they reflect the state
                    // once this alarm has been applied.
                    _avModel.IvModel.NrOfAlarmAreas            = RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>().Count();

                    _avModel.IvModel.NrOfAlarmSections         = _avModel.IvModel.DataManager.GetUniqueNrAlarmSections();

                    _avModel.IvModel.NrOfAbnormalAlarmSections = _avModel.IvModel.DataManager.GetNrOfAlarms();

                    UpdateAlarmAreaStatuses();
                    UpdateDrawingLinkStatuses();
                }
            }
        }

        public void ManageAlarm(RaAlarm a)
        {
            _alarmQueue.Add(a);
        }

        private IEnumerable<AbstractUnitStatus> UpdateUnitStatuses(RaAlarm a)
        {
            int type = a.AlarmType;
            int mainEventType = a.AlarmType;
            bool isOneMainEvent = false;
            // Code for main event. Use the main event state from basex
            if(((a.AlarmType & 0xff0000) >> 16) > 0)
            {
                isOneMainEvent = true;
                // When bits 16-23 of AlarmType are nonzero they hold the main event type and the
                // low byte holds the alarm type. Example: 0x030012 gives main event 3 and type
                // 0x12. Bits above 23 and bits 8-15 are dropped in that case.
                mainEventType = ((a.AlarmType & 0xff0000) >> 16) & 0xff;
                type = a.AlarmType & 0xff;
            }
            IEnumerable<AbstractUnitStatus> affectedUnitStatuses = _avModel.IvModel.DuM.GetUnitStatus(a);
            if (affectedUnitStatuses == null)
            {
                return null;
            }

            // Alarm sections that are not connected are skipped, but every other kind of unit
            // status is updated.
            foreach (AbstractUnitStatus us in affectedUnitStatuses.Where(us => { AlarmSectionStatus s = us as AlarmSectionStatus; return s == null || s.IsConnected; }))
            {
                // States and types that the enums do not define fall back to NotActive and the
                // enum default, so no undefined enum value is stored on a unit.
                us.CurrentAlarmState = Enum.IsDefined(typeof(Types.AlarmState), a.AlarmState) ? (Types.AlarmState)a.AlarmState : Types.AlarmState.NotActive;
                us.CurrentAlarmType  = Enum.IsDefined(typeof(Types.AlarmType), type) ? (Types.AlarmType)type : default(Types.AlarmType);
                if ( isOneMainEvent)
                {
                    us.CurrentMainEventType = Enum.IsDefined(typeof(AbstractUnitStatus.MainEventType), mainEventType) ? (AbstractUnitStatus.MainEventType)mainEventType : default(AbstractUnitStatus.MainEventType);
                }
                // Default is main alarm
                else
                {
                    us.CurrentMainEventType = AbstractUnitStatus.MainEventType.MainAlarm;
                }

                int pos;
                // The fifth field of the '¤'-separated text parameter is the alarm text position.
                // Example: "¤a¤b¤c¤d¤e¤7" gives 7. A missing or non-numeric field gives 0, and
                // then ResponseMessage is left unchanged.
                pos = (int.TryParse(GetTextParam(5, a.TextParam), out pos)) ? pos : 0;

                if (pos != 0)
                {
                    AlarmTextTransferObject alarmText = _avModel.GetAlarmText(a.ExtensionNumber, a.UnitId, a.IoNumber, pos);
                    // Only units that still need signing show the action message. The others get
                    // an empty message.
                    if (us.NeedSigning)
                        us.ResponseMessage = alarmText != null ? alarmText.ActionMessage : "";
                    else
                        us.ResponseMessage = "";
                }
            }

            UpdateDrawingLinkStatuses();

            // The sequence returned is the same one that was filtered above, so it also holds the
            // disconnected sections that were not updated.
            return affectedUnitStatuses;
        }

        public void UpdateAlarmAreaStatuses()
        {
            foreach (AlarmAreaStatus area in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>())
            {
                area.CurrentAlarmState = Types.AlarmState.NotActive;

                // Area state ranks as follows: an alarm that needs signing gives Active, or
                // NoPassword if any of them needs a password. Alarms that are already signed give
                // Signed. With no alarms the area stays NotActive.
                List<RaAlarm> signingAlarms = new List<RaAlarm>();
                List<RaAlarm> otherAlarms = new List<RaAlarm>();

                // have it alarmMessages for the area in local variable
                foreach (RaAlarm areaAlarm in _avModel.Alarms.ToList().Select(x => x.Alarm).Where(x => x.AlarmAreaId == area.GetInnerModel().Id || (x.AlarmAreaId == -1 && x.ExtensionNumber == area.GetInnerModel().CentralUnitConnectionId)))
                {
                    if (areaAlarm.NeedSigning)
                        signingAlarms.Add(areaAlarm);
                    else
                        otherAlarms.Add(areaAlarm);
                }

                if (signingAlarms.Count != 0)
                {
                    // if any alarm message is in password state, the alarm area should be green in supervision
                    bool anyNeedPassword = signingAlarms.Any(activeAlarm => activeAlarm.NeedPassword);
                    area.CurrentAlarmState = anyNeedPassword ? Types.AlarmState.NoPassword : Types.AlarmState.Active;
                }
                else if (otherAlarms.Count != 0)
                {
                    area.CurrentAlarmState = Types.AlarmState.Signed;
                }
            }
        }

        /// <summary>
        /// Synchronized because this runs from both the worker thread and UpdateUnitStatuses, and
        /// it resets every link before recomputing them.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void UpdateDrawingLinkStatuses()
        {
            foreach (DrawingLinkStatus dls in RcontrolViewModel.GetUnitStatuses().Values.OfType<DrawingLinkStatus>())
            {
                // Every link is reset first, so a link that no chain reaches ends as NotActive.
                dls.CurrentAlarmState = Types.AlarmState.NotActive;
            }

            foreach (DrawingLinkStatus status in RcontrolViewModel.GetUnitStatuses().Values.OfType<DrawingLinkStatus>()
                .Where(lds => ((DrawingLinkToDrawingModel)lds.DrawingItem).AllowAlarmToContinueInLinksToDrawing.IsActivated && _avModel.IvModel.DrawingTable.ContainsKey(lds.GetInnerModel().Id)))
            {
                UpdateLink(status, status, _avModel.IvModel.DrawingTable[status.GetInnerModel().Id]);
            }
        }

        /// <summary>
        /// This walks from a link through the drawings it points to. visitedDrawings holds the drawings
        /// already visited so that cyclic links do not recurse forever. The path ends back at the
        /// start drawing or at a drawing with no links.
        /// </summary>
        private void UpdateLink(DrawingLinkStatus startStatus, DrawingLinkStatus previousStatus, DrawingModel nextModel, HashSet<DrawingModel> visitedDrawings = null)
        {
            if (visitedDrawings == null)
            {
                visitedDrawings = new HashSet<DrawingModel>();
            }

            // Stop condition
            if (startStatus.Drawing.Id == nextModel.Id)
            {
                CheckLastState(startStatus.Drawing, previousStatus);
                return;
            }
            if (nextModel.Items.Count(x => x is DrawingLinkToDrawingModel) == 0)
            {
                CheckLastState(nextModel, previousStatus);
                return;
            }

            var needPassword = false;
            // Cancelled is the value used when a unit needs a password but none of those units is
            // active.
            var passwordAlarmState = Types.AlarmState.Cancelled;

            foreach (DrawingItemModel itemModel in nextModel.Items)
            {
                var currentItemStatus = _avModel.IvModel.DuM.GetUnitStatus(itemModel);

                // Check CurrentAlarmState
                if (itemModel is DrawingLinkToDrawingModel && ((DrawingLinkStatus) currentItemStatus).GetInnerModel().Id != previousStatus.Drawing.Id
                    && _avModel.IvModel.DrawingTable.ContainsKey(((DrawingLinkStatus) currentItemStatus).GetInnerModel().Id)
                    && !visitedDrawings.Contains(_avModel.IvModel.DrawingTable[((DrawingLinkStatus)currentItemStatus).GetInnerModel().Id])
                    && ((DrawingLinkToDrawingModel)itemModel).AllowAlarmToContinueInLinksToDrawing.IsActivated)
                {
                    visitedDrawings.Add(_avModel.IvModel.DrawingTable[((DrawingLinkStatus)currentItemStatus).GetInnerModel().Id]);
                    UpdateLink(startStatus, (DrawingLinkStatus)currentItemStatus, _avModel.IvModel.DrawingTable[((DrawingLinkStatus)currentItemStatus).GetInnerModel().Id], visitedDrawings);
                }

                // NotActive : When unit isn't in alarm and doesn't need signing
                // ChangedDescription : when two alarm messages are placed in the same unit. have different stateValue and when first one is signed, the second one should be use.
                var sameStateWithUnit = currentItemStatus.NeedSigning || currentItemStatus.IsActive;
                // Later items overwrite earlier ones, so the last signing or active item on the
                // drawing decides the link state.
                if (sameStateWithUnit)
                {
                    previousStatus.CurrentAlarmState = currentItemStatus.CurrentAlarmState;
                }

                // Check passwordState.
                if (currentItemStatus.NeedPassword)
                {
                    needPassword = true;
                    // If any unit needs password and is active so the link between the subdrawings should be red
                    if (currentItemStatus.IsActive)
                    {
                        passwordAlarmState = Types.AlarmState.NoPassword;
                    }
                }
            }
            // passwordState should overwrites stateValue.
            if (needPassword)
            {
                previousStatus.CurrentAlarmState = passwordAlarmState;
            }
        }

        private void CheckLastState(DrawingModel lastModel, DrawingLinkStatus previousStatus)
        {
            // Only the first non-link item that needs signing or is active sets the state. If
            // there is none, the link keeps its current state.
            foreach (var us in lastModel.Items.Where(x => !(x is DrawingLinkToDrawingModel)).Select(di => _avModel.IvModel.DuM.GetUnitStatus(di))
                    .Where(status => status.NeedSigning || status.IsActive))
            {
                previousStatus.CurrentAlarmState = us.CurrentAlarmState;
                return;
            }
        }

        private string GetTextParam(int pos, string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }

            // One leading '¤' is removed so that field 0 is the first real value. A position out
            // of range returns an empty string.
            if (str.Substring(0, 1).Equals("¤"))
            {
                str = str.Substring(1);
            }
            string[] texts = str.Split('¤');
            if (pos < texts.Length && pos >= 0)
            {
                return texts[pos];
            }
            return "";
        }

        private bool AlarmExistsAndUpdate(RaAlarm a)
        {
            // SingleOrDefault throws if two list entries share an Id, and such an exception would
            // end the worker thread.
            AlarmViewModel alarmVm = _avModel.Alarms.SingleOrDefault(x => x.Alarm.Id == a.Id);
            if (alarmVm == null) return false;
            RaAlarm alarm = alarmVm.Alarm;
            if (alarm == null) return false;
            alarm.AlarmState = a.AlarmState;
            return true;
        }

        private IEnumerable<AlarmViewModel> GetRemovableAlarms(int alarmId)
        {
            return _avModel.Alarms.Where(avm => avm.Alarm.Id == alarmId).ToList();
        }

    }
}
