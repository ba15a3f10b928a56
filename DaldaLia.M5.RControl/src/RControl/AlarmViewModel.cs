/*
 * Wraps one RaAlarm for the alarm list. It tells whether the alarm is active and whether it needs
 * signing, and picks the unit status and drawing that belong to it. Alarms that need signing
 * follow the shared VisualTickManager tick, so their red background blinks; other alarms keep it
 * on all the time. A timer raises a change notification for Alarm so bound views read it again.
 * ShowDrawing chooses a unit status by how many the drawing manager returns and asks the parent
 * view model to display it. Dispose detaches the tick handler and disposes the timer.
 */
using System;
using System.Timers;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using System.Linq;

namespace DaldaLia.M5.RControl
{
    public class AlarmViewModel : NotificationObject, IDisposable
    {
        /// <summary>
        /// Set once by the constructor; every other member reads it without a null check.
        /// </summary>
        private RaAlarm _alarm;
        private AbstractUnitStatus _unitStatusForPrinting;

        private readonly RcontrolViewModel _ivModel;
        private bool _redBackgroundOn;

        private bool _hasUnitStatuses;

        private readonly Timer _alarmRefreshTimer;

        public RaAlarm Alarm
        {
            get { return _alarm; }
            set { _alarm = value; }
        }

        public AbstractUnitStatus UnitStatusForPrinting
        {
            get { return _unitStatusForPrinting; }
            set { _unitStatusForPrinting = value; }
        }

        public ILanguageService LanguageService
        {
            get { return RcontrolViewModel.LanguageService; }
        }

        public bool RedBackgroundOn
        {
            get { return _redBackgroundOn; }
            set
            {
                if (value == _redBackgroundOn) return;
                _redBackgroundOn = value;
                RaisePropertyChanged(() => RedBackgroundOn);
            }
        }

        public ICommand ShowDrawingCommand { get; private set; }

        public bool HasUnitStatuses
        {
            get { return _hasUnitStatuses; }
            set
            {
                if (value == _hasUnitStatuses) return;
                _hasUnitStatuses = value;
                RaisePropertyChanged(() => HasUnitStatuses);
            }
        }

        

        /// <summary>
        /// True for the four ON states (plain, must reset, reset, must reset with password); any
        /// other AlarmState value gives false.
        /// </summary>
        public bool IsActive
        {
            get
            {
                var state = Alarm.AlarmState;

                return (state == (int)M5ServerTypes.Types.AlarmState.RA_ALARM_ON || state == (int)M5ServerTypes.Types.AlarmState.RA_ALARM_ON_MUSTRESET || state == (int)M5ServerTypes.Types.AlarmState.RA_ALARM_ON_RESETED || state == (int)M5ServerTypes.Types.AlarmState.RA_ALARM_ON_MUSTRESET_PASSWORD);
            }
        }

        public bool NeedsSigning
        {
            get
            {
                return Alarm.NeedSigning;
            }
        }

        public AlarmViewModel(RaAlarm alarm, RcontrolViewModel ivModel)
        {
            _ivModel = ivModel;
            Alarm = alarm;
            ShowDrawingCommand = new DelegateCommand(ShowDrawing);

            // The field is already false, so the setter returns early and raises no notification
            // here.
            HasUnitStatuses = false;

            UnitStatusForPrinting = GetUnitStatusForPrinting(Alarm);
            // HasUnitStatuses becomes true only when a status was found and it lies on a drawing.
            if (UnitStatusForPrinting != null && UnitStatusForPrinting.Drawing != null)
            {
                HasUnitStatuses = true;
            }
            
            if (NeedsSigning)
            {
                // The singleton keeps the view model alive until Dispose takes the handler off.
                VisualTickManager.Instance.TickChange += OnTickChange;
            }
            else
            {
                // With NeedsSigning false, UpdateRedBackground sets the background on once, and it
                // never changes afterwards.
                UpdateRedBackground();
            }
            // Every Elapsed event re-raises Alarm so bindings read the alarm's current values; the
            // handler runs on a timer thread, not the UI thread.
            var t = _alarmRefreshTimer = new Timer();
            t.Elapsed += (o, args) =>
            {
                RaisePropertyChanged(() => Alarm);
            };
            // System.Timers.Timer starts with a 100 ms interval, so adding 1000 makes each tick
            // 1100 ms apart.
            t.Interval += 1000;
            t.Start();
        }

        private void OnTickChange(object sender, TickEventArgs args)
        {
            UpdateRedBackground();
        }

        /// <summary>
        /// Called when the alarm leaves the list: the view model stops following the shared tick and its timer.
        /// </summary>
        public void Dispose()
        {
            VisualTickManager.Instance.TickChange -= OnTickChange;
            _alarmRefreshTimer.Dispose();
        }

        /// <summary>
        /// Returns null when either the unit status list or the drawing list is empty. Otherwise it
        /// takes the first status whose DrawingItem is an item of the drawing chosen by
        /// FilterDrawing, or the first status if none is. Example: statuses A on item X and B on
        /// item Y, with the filtered drawing holding Y, gives B; if it holds neither, A.
        /// </summary>
        private AbstractUnitStatus GetUnitStatusForPrinting(RaAlarm alarm)
        {
            var unitStatuses = _ivModel.DuM.GetUnitStatus(alarm).ToList();
            var drawings = _ivModel.DuM.GetDrawingsContainingUnit(alarm).ToList();
            if (drawings.Count == 0 || unitStatuses.Count == 0)
            {
                return null;
            }
            var drawingToBeShown = _ivModel.FilterDrawing(drawings);
            return unitStatuses.FirstOrDefault(us => drawingToBeShown.Items.Any(di => us.DrawingItem == di)) ??
                   unitStatuses[0];
        }

        /// <summary>
        /// Looks at every known unit status and returns the first alarm area that sits on a drawing
        /// with an item. It must match the alarm's area Id, or, when AlarmAreaId is -1, its central
        /// unit connection must equal the alarm's ExtensionNumber. &amp;&amp; binds tighter than
        /// ||, so the -1 test only guards the connection comparison.
        /// </summary>
        private AlarmAreaStatus GetFirstAlarmAreaStatusForAlarm()
        {
            return RcontrolViewModel
                .GetUnitStatuses()
                .Values
                .OfType<AlarmAreaStatus>()
                .FirstOrDefault(
                    area =>
                        area.Drawing != null
                        && area.DrawingItem != null
                        && (area.GetInnerModel().Id == Alarm.AlarmAreaId 
                            || Alarm.AlarmAreaId == -1
                                && area.GetInnerModel().CentralUnitConnectionId == Alarm.ExtensionNumber));
        }

        public void ShowDrawing()
        {
            var drawings = _ivModel.DuM.GetDrawingsContainingUnit(Alarm).ToList();
            _ivModel.Logger.Debug("Drawings to show: " + drawings.Count);
            var unitStatuses = _ivModel.DuM.GetUnitStatus(Alarm).ToList();
            _ivModel.Logger.Debug("Unit statuses to show: " + unitStatuses.Count);
            // Without any drawing holding the unit there is nothing to show; the counts are still
            // logged above.
            if (drawings.Count == 0)
            {
                return;
            }
            // The filtered drawing is only used as a gate here; the cases below choose the drawing
            // from the statuses themselves.
            if (_ivModel.FilterDrawing(drawings) != null)
            {
				_ivModel.Logger.Debug("One filtered drawing found");

                switch (unitStatuses.Count)
                {
                    case 0:
                        {
                            _ivModel.Logger.Debug("Unit status case 0");
                            // No unit status exists, so the alarm's area is used instead, and its
                            // drawing is shown with no item highlighted.
                            var status = GetFirstAlarmAreaStatusForAlarm();
                            if (status != null && status.Drawing != null)
                            {
                                _ivModel.DisplayDrawing(status.Drawing, null, referencedDrawing: false,
                                    userClick: true);
                            }
                        }
                        break;
                    case 1:
                        {
                            _ivModel.Logger.Debug("Unit status case 1");
                            var status = unitStatuses[0];
                            // A status without a drawing or item cannot be shown, so the alarm
                            // area takes its place; if that also fails, nothing is displayed.
                            if (status.Drawing == null || status.DrawingItem == null)
                            {
                                status = GetFirstAlarmAreaStatusForAlarm();
                            }

                            if (status == null || status.Drawing == null || status.DrawingItem == null)
                            {
                                return;
                            }
                            _ivModel.DisplayDrawing(status.Drawing, status.DrawingItem, referencedDrawing: false,
                                userClick: true);
                            // The display is repeated from a helper thread that marshals back to
                            // the UI dispatcher. There it sleeps 50 ms on the UI thread and then
                            // shows the same drawing and item again, while Invoke blocks the
                            // helper until that finishes.
                            new System.Threading.Thread(
                                () => 
                                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                                    {
                                        System.Threading.Thread.Sleep(50);
										_ivModel.DisplayDrawing(status.Drawing, status.DrawingItem, referencedDrawing: false,
							                userClick: true);
                                    })))
                                .Start();
                        }
                        break;
                    default:
                        {
							_ivModel.Logger.Debug("Unit status case default");
                            AbstractUnitStatus foundStatus = null;
                            // Drawings are visited by descending ParentModelId and their items in
                            // order. The first status on the current item is taken from the
                            // statuses that have a drawing and item, sorted the same way. The
                            // three breaks leave all loops at that first match. Example: with
                            // drawings of ParentModelId 3 and 1, a status on an item of drawing 3
                            // wins.
                            foreach (var d in drawings.OrderByDescending(x => x.ParentModelId))
                            {
                                foreach (var di in d.Items)
                                {
                                    foreach (
                                        var us in
                                            unitStatuses.Where(x => x.Drawing != null && x.DrawingItem != null)
                                                .OrderByDescending(x => x.Drawing.ParentModelId)
                                                .Where(us => us.DrawingItem == di))
                                    {
                                        foundStatus = us;
                                        break;
                                    }

                                    if (foundStatus != null)
                                    {
                                        break;
                                    }
                                }

                                if (foundStatus != null)
                                {
                                    break;
                                }
                            }

                            // If no status sits on any item of these drawings, nothing is
                            // displayed.
                            if (foundStatus != null)
                            {
                                if (foundStatus.Drawing == null || foundStatus.DrawingItem == null)
                                {
                                    return;
                                }
                                _ivModel.DisplayDrawing(foundStatus.Drawing, foundStatus.DrawingItem,
                                    referencedDrawing: false, userClick: true);
                                // Same delayed second display as in the single-status case.
                                new System.Threading.Thread(
                                    () =>
                                        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() =>
                                        {
                                            System.Threading.Thread.Sleep(50);
                                            _ivModel.DisplayDrawing(foundStatus.Drawing, foundStatus.DrawingItem,
                                                referencedDrawing: false, userClick: true);
                                        })))
                                    .Start();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// For alarms that need signing, the background follows the tick's IsOn state, so it blinks
        /// with every other alarm on the same tick.
        /// </summary>
        private void UpdateRedBackground()
        {
            RedBackgroundOn = !NeedsSigning || VisualTickManager.Instance.IsOn;
        }

        public string SignAlarmButtonText
        {
            // Looked up through the shared language service on each read; nothing is cached.
            get { return RcontrolViewModel.LanguageService.GetText((int)LngEnum.LNGSIGNALARMINDIALOG); }
        }
        public string PrintAlarmButtonText
        {
            get { return RcontrolViewModel.LanguageService.GetText((int)LngEnum.LNGALARMPRINT); }
        }
    }
}
