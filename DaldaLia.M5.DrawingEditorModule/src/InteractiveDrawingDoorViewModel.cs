/*
 * Backs one door, or a group of doors, on an interactive drawing. It turns live DoorStatus changes
 * into display flags and an icon, and exposes door control commands whose availability comes from
 * the door's Allow* property models. The single-door constructor subscribes to the status and runs
 * the status handler once, so the view starts in a consistent state. The group constructor leaves
 * DrawingItem and Status null and routes every command to all doors that have the matching
 * property activated. Timed commands ask for a time through TimeSelectWindow when shortening is
 * allowed and cap it at the configured TimeSpan. Each DoorCommand is sent through
 * InteractiveDrawingHelper.CreateCmdWork with the door's entry from the shared unit status
 * dictionary.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.DataAccessContract;
using static M5ServerTypes.Types;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using System;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// Implements IDrawingItemViewModel for doors and raises change notifications through
    /// NotificationObject, so bindings follow the flags, the icon and the scenario button state.
    /// </summary>
    public class InteractiveDrawingDoorViewModel : NotificationObject, IDrawingItemViewModel<DrawingDoorModel, DoorStatus>
    {
        #region private fields

        /// <summary>
        /// The provider is handed to every command work item and to the time dialog, and its
        /// ControlUnit call sends the DoorCommand objects.
        /// </summary>
        private readonly IProvider _provider;
        /// <summary>
        /// Backing field for CurrentIcon; it holds either the door's OpenedIcon or its ClosedIcon.
        /// </summary>
        private DrawingItemIconPropertyModel _currentIcon;
        /// <summary>
        /// Backing flags for IsSevereMode, IsImportantMode and IsLockOpen, which
        /// StatusPropertyChanged recomputes together.
        /// </summary>
        private bool _isSevere;
        private bool _isImportant;
        private bool _isLockOpen;
        private bool _showScenarioButton;
        /// <summary>
        /// Shared map from unit object to its status, supplied by the caller. Every send looks up
        /// the target door's Unit here, so each controlled unit must already be a key or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private readonly ConcurrentDictionary<object, AbstractUnitStatus> _unitStatuses;

        #endregion

        /// <summary>
        /// Builds the view model for a single door. doorStatus may be null; then no handler is
        /// attached, and the flags stay false with the closed icon.
        /// </summary>
        public InteractiveDrawingDoorViewModel(DrawingDoorModel drawingDoor, DoorStatus doorStatus, IProvider provider,
            ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            _unitStatuses = unitStatuses;
            _provider = provider;
            DrawingItem = drawingDoor;
            Status = doorStatus;

            // Subscribing keeps the flags and icon in step with live status updates.
            if (Status != null)
            {
                Status.PropertyChanged += StatusPropertyChanged;
            }

            // The closed icon is set before the first status evaluation because
            // StatusPropertyChanged returns early when Status is null or its alarm state is
            // undefined, and the view still needs an icon.
            CurrentIcon = DrawingItem.ClosedIcon;
            // Runs the handler once by hand so the initial flags reflect the status at
            // construction, not only after its next change.
            StatusPropertyChanged(this, null);

            // Each command pairs an action with a can-execute check on the matching Allow*
            // property model, and that same model is passed to AggregatedDelegateCommand as its
            // third argument. Commands with a duration go through ControlDoorWithTime and pass the
            // BoolWithTimeSpanPropertyModel that holds the limit.
            ResetDoorCommand = new AggregatedDelegateCommand(() => ControlDoor(DoorControl.RESET),
                () => DrawingItem.AllowDoorReset.IsActivated, drawingDoor.AllowDoorReset);
            BlockDoorCommand = new AggregatedDelegateCommand(() => ControlDoorWithTime(DrawingItem.AllowBlockDoor, DoorControl.BLOCK),
                () => DrawingItem.AllowBlockDoor.IsActivated, drawingDoor.AllowBlockDoor);
            OpenDoorCommand1 = new AggregatedDelegateCommand(() => ControlDoor(DoorControl.OPEN1),
                () => DrawingItem.AllowDoorOpenType1.IsActivated, drawingDoor.AllowDoorOpenType1);
            OpenDoorCommand2 = new AggregatedDelegateCommand(() => ControlDoor(DoorControl.OPEN2),
                () => DrawingItem.AllowDoorOpenType2.IsActivated, drawingDoor.AllowDoorOpenType2);
            LockDoorCodeCommand = new AggregatedDelegateCommand(() => ControlDoor(DoorControl.LOCKASCODE),
                () => DrawingItem.AllowLockDoorAsCode.IsActivated, drawingDoor.AllowLockDoorAsCode);
            CardAndPinDoorCommand = new AggregatedDelegateCommand(() => ControlDoorWithTime(DrawingItem.AllowSetCardAndPinOnDoor, DoorControl.CARDANDPIN),
                () => DrawingItem.AllowSetCardAndPinOnDoor.IsActivated, drawingDoor.AllowSetCardAndPinOnDoor);
            CardOnlyOnDoorCommand = new AggregatedDelegateCommand(() => ControlDoorWithTime(DrawingItem.AllowSetCardOnlyOnDoor, DoorControl.CARDONLY),
                () => DrawingItem.AllowSetCardOnlyOnDoor.IsActivated, drawingDoor.AllowSetCardOnlyOnDoor);
            PinOnlyOnDoorCommand = new AggregatedDelegateCommand(() => ControlDoorWithTime(DrawingItem.AllowSetPinOnlyOnDoor, DoorControl.PINONLY),
                () => DrawingItem.AllowSetPinOnlyOnDoor.IsActivated, drawingDoor.AllowSetPinOnlyOnDoor);
            UnlockDoorCommand = new AggregatedDelegateCommand(() => ControlDoorWithTime(DrawingItem.AllowUnlockDoor, DoorControl.UNLOCK),
                () => DrawingItem.AllowUnlockDoor.IsActivated, drawingDoor.AllowUnlockDoor);
            UnlockDoorAsTimeCodeCommand = new AggregatedDelegateCommand(() => ControlDoorWithTime(DrawingItem.AllowUnlockDoorAsTimeCode, DoorControl.UNLOCKASTIMECODE),
                () => DrawingItem.AllowUnlockDoorAsTimeCode.IsActivated, drawingDoor.AllowUnlockDoorAsTimeCode);

            // This must run after all commands exist, since ValidCommands calls CanExecute on
            // every one of them. The scenario heading shows only if at least one command is
            // allowed at this moment.
            ShowScenarioButton = ValidCommands().Count > 0;
        }

        /// <summary>
        /// Builds a group view model that acts on several doors at once. DrawingItem and Status
        /// stay null and no status handler is attached. The list needs at least one door, because
        /// element 0 supplies the property model given to each command.
        /// </summary>
        public InteractiveDrawingDoorViewModel(IList<DrawingDoorModel> drawingDoors, IProvider provider,
            ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            _unitStatuses = unitStatuses;
            _provider = provider;
            DrawingItem = null;
            Status = null;

            // Properties are looked up by name with reflection, so ControlAllDoors and
            // ControlAllDoorsWithTime can read the same Allow* property from every door. A group
            // command can execute when any one door has the property activated. For example, with
            // two doors where only the second allows reset, ResetDoorCommand is still enabled.
            ResetDoorCommand = new AggregatedDelegateCommand(() => ControlAllDoors(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowDoorReset"), DoorControl.RESET), () => drawingDoors.Any(x => x.AllowDoorReset.IsActivated),
                drawingDoors[0].AllowDoorReset);
            BlockDoorCommand = new AggregatedDelegateCommand(() => ControlAllDoorsWithTime(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowBlockDoor"), DoorControl.BLOCK), () => drawingDoors.Any(x => x.AllowBlockDoor.IsActivated), drawingDoors[0].AllowBlockDoor);
            OpenDoorCommand1 = new AggregatedDelegateCommand(() => ControlAllDoors(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowDoorOpenType1"), DoorControl.OPEN1), () => drawingDoors.Any(x => x.AllowDoorOpenType1.IsActivated),
                drawingDoors[0].AllowDoorOpenType1);
            OpenDoorCommand2 = new AggregatedDelegateCommand(() => ControlAllDoors(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowDoorOpenType2"), DoorControl.OPEN2), () => drawingDoors.Any(x => x.AllowDoorOpenType2.IsActivated),
                drawingDoors[0].AllowDoorOpenType2);
            LockDoorCodeCommand = new AggregatedDelegateCommand(() => ControlAllDoors(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowLockDoorAsCode"), DoorControl.LOCKASCODE), () => drawingDoors.Any(x => x.AllowLockDoorAsCode.IsActivated),
                drawingDoors[0].AllowLockDoorAsCode);
            CardAndPinDoorCommand = new AggregatedDelegateCommand(() => ControlAllDoorsWithTime(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowSetCardAndPinOnDoor"), DoorControl.CARDANDPIN), () => drawingDoors.Any(x => x.AllowSetCardAndPinOnDoor.IsActivated), drawingDoors[0].AllowSetCardAndPinOnDoor);
            CardOnlyOnDoorCommand = new AggregatedDelegateCommand(() => ControlAllDoorsWithTime(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowSetCardOnlyOnDoor"), DoorControl.CARDONLY), () => drawingDoors.Any(x => x.AllowSetCardOnlyOnDoor.IsActivated), drawingDoors[0].AllowSetCardOnlyOnDoor);
            PinOnlyOnDoorCommand = new AggregatedDelegateCommand(() => ControlAllDoorsWithTime(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowSetPinOnlyOnDoor"), DoorControl.PINONLY), () => drawingDoors.Any(x => x.AllowSetPinOnlyOnDoor.IsActivated), drawingDoors[0].AllowSetPinOnlyOnDoor);
            UnlockDoorCommand = new AggregatedDelegateCommand(() => ControlAllDoorsWithTime(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowUnlockDoor"), DoorControl.UNLOCK), () => drawingDoors.Any(x => x.AllowUnlockDoor.IsActivated), drawingDoors[0].AllowUnlockDoor);
            UnlockDoorAsTimeCodeCommand = new AggregatedDelegateCommand(() => ControlAllDoorsWithTime(drawingDoors,
                typeof(DrawingDoorModel).GetProperty("AllowUnlockDoorAsTimeCode"), DoorControl.UNLOCKASTIMECODE), () => drawingDoors.Any(x => x.AllowUnlockDoorAsTimeCode.IsActivated), drawingDoors[0].AllowUnlockDoorAsTimeCode);

            // Same rule as in the single-door constructor, applied to the any-door checks.
            ShowScenarioButton = ValidCommands().Count > 0;
        }

        /// <summary>
        /// Show the Scenario Head in the contextmenu or not
        /// </summary>
        public bool ShowScenarioButton
        {
            get { return _showScenarioButton; }
            set
            {
                // Skips the notification when the value is unchanged, as the other setters below
                // also do.
                if (value == _showScenarioButton)
                {
                    return;
                }
                _showScenarioButton = value;
                RaisePropertyChanged(() => ShowScenarioButton);
            }
        }

        public override string ToString()
        {
            // Returns the name of the drawn door's unit, so it relies on DrawingItem being set as
            // the single-door constructor does.
            return DrawingItem.Unit.Name;
        }

        #region ICommands

        /// <summary>
        /// Each command is set once in a constructor; the single-door and group constructors bind
        /// them to different execute paths.
        /// </summary>
        public ICommand ResetDoorCommand { get; private set; }
        public ICommand BlockDoorCommand { get; private set; }
        public ICommand OpenDoorCommand1 { get; private set; }
        public ICommand OpenDoorCommand2 { get; private set; }
        public ICommand LockDoorCodeCommand { get; private set; }
        public ICommand CardAndPinDoorCommand { get; private set; }
        public ICommand CardOnlyOnDoorCommand { get; private set; }
        public ICommand PinOnlyOnDoorCommand { get; private set; }
        public ICommand UnlockDoorCommand { get; private set; }
        public ICommand UnlockDoorAsTimeCodeCommand { get; private set; }

        #endregion


        #region properties

        public IProvider Provider
        {
            get { return _provider; }
        }

        public DrawingDoorModel DrawingItem { get; private set; }

        public DoorStatus Status { get; private set; }

        /// <summary>
        /// Collects the commands whose CanExecute(null) is currently true, in the fixed order
        /// reset, block, open 1, open 2, lock as code, card and PIN, card only, PIN only, unlock,
        /// unlock as time code. The list is rebuilt on each call, so it reflects the Allow* states
        /// at that moment; the constructors use only its count.
        /// </summary>
        public List<ICommand> ValidCommands()
        {
            List<ICommand> commands = new List<ICommand>();
            if (ResetDoorCommand.CanExecute(null))
            {
                commands.Add(ResetDoorCommand);
            }
            if (BlockDoorCommand.CanExecute(null))
            {
                commands.Add(BlockDoorCommand);
            }
            if (OpenDoorCommand1.CanExecute(null))
            {
                commands.Add(OpenDoorCommand1);
            }
            if (OpenDoorCommand2.CanExecute(null))
            {
                commands.Add(OpenDoorCommand2);
            }
            if (LockDoorCodeCommand.CanExecute(null))
            {
                commands.Add(LockDoorCodeCommand);
            }
            if (CardAndPinDoorCommand.CanExecute(null))
            {
                commands.Add(CardAndPinDoorCommand);
            }
            if (CardOnlyOnDoorCommand.CanExecute(null))
            {
                commands.Add(CardOnlyOnDoorCommand);
            }
            if (PinOnlyOnDoorCommand.CanExecute(null))
            {
                commands.Add(PinOnlyOnDoorCommand);
            }
            if (UnlockDoorCommand.CanExecute(null))
            {
                commands.Add(UnlockDoorCommand);
            }
            if (UnlockDoorAsTimeCodeCommand.CanExecute(null))
            {
                commands.Add(UnlockDoorAsTimeCodeCommand);
            }
            return commands;
        }

        /// <summary>
        /// Derives the display flags and icon from Status. The constructor calls it once with null
        /// event args, and afterwards it runs on every status property change. It ignores which
        /// property changed and recomputes everything. With an undefined alarm state it changes
        /// nothing, so the previous values remain.
        /// </summary>
        private void StatusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Status == null || Status.IsAlarmStateUndefined)
            {
                return;
            }

            // Severe covers propped open, forced, bolt fault, threat alarm and either sabotage
            // condition.
            if (Status.IsDoorProppedOpen || Status.IsDoorForced || Status.HasDoorBoltFault ||
                Status.HasDoorThreatAlarm || Status.HasDoorSabotageOnBalancedInput || Status.HasDoorSabotageTamper)
            {
                IsSevereMode = true;
            }
            else
            {
                IsSevereMode = false;
            }
            // Important is set only when the door is not severe, so the two flags are never both
            // true; a keyboard error limit during a forced door shows as severe alone.
            if (!IsSevereMode && Status.HasDoorKeyBoardErrorLimit)
            {
                IsImportantMode = true;
            }
            else
            {
                IsImportantMode = false;
            }

            // For a propped-open or forced door, the lock flag follows the actual bolt state;
            // otherwise it is true only when the door is unlocked. Example: a forced door with the
            // bolt closed gives false even if IsDoorUnLocked is true.
            if (Status.IsDoorProppedOpen || Status.IsDoorForced)
            {
                IsLockOpen = Status.IsDoorBoltOpen;
            }
            else if (Status.IsDoorUnLocked)
            {
                IsLockOpen = true;
            }
            else
            {
                IsLockOpen = false;
            }

            // Uses DrawingItem icons, which only the single-door constructor sets; group view
            // models never reach this line because their Status is null.
            CurrentIcon = Status.IsDoorOpen ? DrawingItem.OpenedIcon : DrawingItem.ClosedIcon;
        }

        /// <summary>
        /// Icon shown for the door. The setter raises a change only when the new value differs from
        /// the current one under ==.
        /// </summary>
        public DrawingItemIconPropertyModel CurrentIcon
        {
            get { return _currentIcon; }
            set
            {
                if (_currentIcon == value)
                {
                    return;
                }
                _currentIcon = value;
                RaisePropertyChanged(() => CurrentIcon);
            }
        }

        /// <summary>
        /// True when the lock is shown as open, as decided by StatusPropertyChanged.
        /// </summary>
        public bool IsLockOpen
        {
            get { return _isLockOpen; }
            set
            {
                if (_isLockOpen == value)
                {
                    return;
                }
                _isLockOpen = value;
                RaisePropertyChanged(() => IsLockOpen);
            }
        }

        /// <summary>
        /// Set by StatusPropertyChanged and true for any of the alarm conditions checked there.
        /// </summary>
        public bool IsSevereMode
        {
            get { return _isSevere; }
            set
            {
                if (_isSevere == value)
                {
                    return;
                }
                _isSevere = value;
                RaisePropertyChanged(() => IsSevereMode);
            }
        }

        /// <summary>
        /// True only for a keyboard error limit without any severe condition.
        /// </summary>
        public bool IsImportantMode
        {
            get { return _isImportant; }
            set
            {
                if (_isImportant == value)
                {
                    return;
                }
                _isImportant = value;
                RaisePropertyChanged(() => IsImportantMode);
            }
        }

        #endregion

        /// <summary>
        /// Shows the modal time selector and returns the chosen time, or -1 when the user did not
        /// confirm. Callers treat -1 as cancel.
        /// </summary>
        private int ShowTimeDialog()
        {
            var dialog = new TimeSelectWindow(_provider);
            dialog.ShowDialog();
            if (!dialog.UserPressedOk)
            {
                return -1;
            }
            return dialog.GetTime();
        }

        #region ControlDoor Logic

        /// <summary>
        /// Sends a command without a duration to this door's unit through CreateCmdWork, using the
        /// unit's entry in the shared status map. It reads DrawingItem, so it depends on the
        /// single-door constructor.
        /// </summary>
        private void ControlDoor(DoorControl command)
        {
            InteractiveDrawingHelper.CreateCmdWork(
                () => _provider.ControlUnit(new DoorCommand(DrawingItem.Unit.UnitId, command)), _provider, _unitStatuses[DrawingItem.Unit], false);
        }

        /// <summary>
        /// Sends a timed command to this door. Without shortening allowed, the configured TimeSpan
        /// is sent directly. With it, the user picks a time. A pick above the limit brings a
        /// warning that shows the limit; OK sends the limit instead, and Cancel reopens the time
        /// dialog.
        /// </summary>
        private void ControlDoorWithTime(BoolWithTimeSpanPropertyModel property, DoorControl command)
        {
            int time;
            string timeStr;
            do
            {
                // The default is the full limit, which passes the check below at once when the
                // user cannot shorten.
                time = property.TimeSpan;
                if (property.UserCanShortenTimeSpan)
                {
                    time = ShowTimeDialog();
                }
                // Also true for -1 from a cancelled dialog, so a cancel leaves the loop and is
                // caught after it.
                if (time <= property.TimeSpan)
                {
                    break;
                }
                // Formats the limit for the warning. Example: 45 gives "45 s", 90 gives "1m 30s",
                // and 3725 gives "1h 2m 5s".
                timeStr = property.TimeSpan.ToString() + " s";
                if (property.TimeSpan >= 3600)
                {
                    TimeSpan span = TimeSpan.FromSeconds(property.TimeSpan);
                    timeStr = string.Format("{0}h {1}m {2}s", span.Hours, span.Minutes, span.Seconds);
                }
                else if (property.TimeSpan >= 60)
                {
                    TimeSpan span = TimeSpan.FromSeconds(property.TimeSpan);
                    timeStr = string.Format("{0}m {1}s", span.Minutes, span.Seconds);
                }
                // Falls back to the limit so that pressing OK sends the maximum; pressing Cancel
                // repeats the loop, which overwrites this value.
                time = property.TimeSpan;
            } while (MessageBox.Show(InteractiveDrawingHelper.FindActiveWindow(),
                LanguageService.GetText(LanguageStringId.MAX_VALUE_ERROR) + " (" + timeStr + ").",
                LanguageService.GetText(LanguageStringId.SHORTEN_AUTO_RELOCK), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.Cancel);
            // Only a cancelled time dialog leaves time at -1 here.
            if (time == -1)
            {
                return;
            }
            // The DoorCommand carries the chosen or capped duration in Time.
            InteractiveDrawingHelper.CreateCmdWork(() => _provider.ControlUnit(new DoorCommand(DrawingItem.Unit.UnitId, command)
            {
                Time = time
            }), _provider, _unitStatuses[DrawingItem.Unit], false);
        }

        /// <summary>
        /// Control all doors with the given property with an single value
        /// </summary>
        private void ControlAllDoors(IEnumerable<DrawingDoorModel> doors, PropertyInfo propInfo, DoorControl command)
        {
            // The helper decides from the doors and the property whether to go on; when it returns
            // false, nothing is sent.
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(doors, propInfo)) return;
            // Sends the command to each door whose property is a BoolPropertyModel and is
            // activated, and skips the rest. Each door gets its own work item with its own unit
            // status.
            foreach (DrawingDoorModel door in doors.Select(door => new
            {
                boolProp = propInfo.GetValue(door, null) as BoolPropertyModel, door
            }).Where(e => e.boolProp != null && e.boolProp.IsActivated).Select(e => e.door))
            {
                InteractiveDrawingHelper.CreateCmdWork(
                    () => _provider.ControlUnit(new DoorCommand(door.Unit.UnitId, command)),
                    _provider, _unitStatuses[door.Unit], false);
            }
        }

        /// <summary>
        /// Sends a timed command to every door that has the property activated. A first pass finds
        /// whether any activated door allows shortening, the smallest limit among those, and
        /// whether the doors' settings differ. The user then confirms any mismatch and picks a time
        /// if shortening is possible. Each door gets a duration capped by its own limit.
        /// </summary>
        private void ControlAllDoorsWithTime(IEnumerable<DrawingDoorModel> doors, PropertyInfo propInfo, DoorControl command)
        {
            bool propertiesMismatch = false;
            BoolWithTimeSpanPropertyModel lastProperty = null;
            bool changeTime = false;
            // Starts at Int32.MaxValue so the first shortenable limit always becomes the minimum.
            // It stays there when no door allows shortening, and then it is not used.
            int changedTimeSpan = Int32.MaxValue;

            foreach (BoolWithTimeSpanPropertyModel boolProperty in doors.Select(door => propInfo.GetValue(door, null) as BoolWithTimeSpanPropertyModel))
            {
                if (boolProperty != null &&
                    boolProperty.IsActivated && boolProperty.UserCanShortenTimeSpan)
                {
                    changeTime = true;
                    changedTimeSpan = Math.Min(boolProperty.TimeSpan, changedTimeSpan);
                }
                if (lastProperty == null)
                {
                    lastProperty = boolProperty;
                }
                // Every property is compared with the first one, so any door that differs from the
                // first in activation, shortening permission or limit marks a mismatch.
                if (lastProperty.IsActivated != boolProperty.IsActivated ||
                    lastProperty.UserCanShortenTimeSpan !=
                    boolProperty.UserCanShortenTimeSpan ||
                    lastProperty.TimeSpan != boolProperty.TimeSpan)
                {
                    propertiesMismatch = true;
                }
            }
            // On a mismatch the user must answer Yes to continue; No ends without sending
            // anything.
            if (propertiesMismatch)
            {
                if (MessageBox.Show(InteractiveDrawingHelper.FindActiveWindow(),
                    LanguageService.GetText(LanguageStringId.PROPERTY_MISMATCH),
                    LanguageService.GetText(LanguageStringId.SHORTEN_AUTO_RELOCK), MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation) == MessageBoxResult.No)
                {
                    return;
                }
            }
            // The loop repeats only when the user cancels the over-limit warning below, which
            // reopens the time dialog.
            while (true)
            {
                // Stays -1 when no activated door allows shortening; no door then takes the
                // shortening branch, so this value is never sent.
                int time = -1;
                if (changeTime)
                {
                    time = ShowTimeDialog();
                    if (time == -1)
                    {
                        return;
                    }
                }
                // The warning appears at most once per pass, at the first shortenable door whose
                // limit is below the chosen time.
                bool showTimeShortenMessage = true;
                bool changeTimeSpan = false;
                foreach (
                    var e in
                        from door in doors
                        let boolProp = propInfo.GetValue(door, null) as BoolWithTimeSpanPropertyModel
                        where boolProp != null && boolProp.IsActivated
                        select new { boolProp, door })
                {
                    // Starts from the door's own limit, which is the duration sent for doors
                    // without shortening permission.
                    var doorTime = e.boolProp.TimeSpan;
                    if (e.boolProp.UserCanShortenTimeSpan)
                    {
                        if (showTimeShortenMessage)
                        {
                            if (time > e.boolProp.TimeSpan)
                            {
                                // The warning quotes the smallest shortenable limit across all
                                // doors, not this door's own, formatted the same way as in
                                // ControlDoorWithTime.
                                string timeStr = changedTimeSpan.ToString() + " s";
                                if (changedTimeSpan >= 3600)
                                {
                                    TimeSpan span = TimeSpan.FromSeconds(changedTimeSpan);
                                    timeStr = string.Format("{0}h {1}m {2}s", span.Hours, span.Minutes, span.Seconds);
                                }
                                else if (changedTimeSpan >= 60)
                                {
                                    TimeSpan span = TimeSpan.FromSeconds(changedTimeSpan);
                                    timeStr = string.Format("{0}m {1}s", span.Minutes, span.Seconds);
                                }
                                if (MessageBox.Show(InteractiveDrawingHelper.FindActiveWindow(),
                                    LanguageService.GetText(LanguageStringId.MAX_VALUE_ERROR) + " (" + timeStr + ").",
                                    LanguageService.GetText(LanguageStringId.SHORTEN_AUTO_RELOCK),
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                                {
                                    // Cancel stops this pass and flags the outer loop to ask for a
                                    // time again.
                                    changeTimeSpan = true;
                                    break;
                                }
                                showTimeShortenMessage = false;
                            }
                        }
                        // Shortenable doors get the chosen time capped at their own limit.
                        // Example: with limits 30 and 120 and a chosen time of 60, after OK on the
                        // warning the first door gets 30 and the second gets 60.
                        doorTime = Math.Min(time, e.boolProp.TimeSpan);
                    }
                    else if (time > doorTime)
                    {
                        doorTime = e.boolProp.TimeSpan;
                    }
                    // doorTime and e are declared inside the loop, so each lambda captures this
                    // door's own values.
                    InteractiveDrawingHelper.CreateCmdWork(() => _provider.ControlUnit(new DoorCommand(e.door.Unit.UnitId, command)
                    {
                        Time = doorTime
                    }), _provider, _unitStatuses[e.door.Unit], false);
                }
                if (changeTimeSpan)
                {
                    continue;
                }
                break;
            }
        }

        #endregion

        #region text localization for door commands

        /// <summary>
        /// Gets the localized text for the ResetDoor context menu item
        /// </summary>
        public string ResetDoorCommandText
        {
            // Each localized text getter looks the string up through LanguageService on every
            // read, without caching it.
            get { return LanguageService.GetText(LanguageStringId.RESET_DOOR); }
        }

        /// <summary>
        /// Gets the localized text for the Open Door header context menu item
        /// </summary>
        public string OpenDoorHeaderText
        {
            get { return LanguageService.GetText(LanguageStringId.OPEN_DOOR); }
        }

        /// <summary>
        /// Gets the localized text for the OpenDoorCommand1 context menu item
        /// </summary>
        public string OpenDoorCommand1Text
        {
            get { return LanguageService.GetText(LanguageStringId.OPEN_ONCE); }
        }

        /// <summary>
        /// Gets the localized text for the OpenDoorCommand2 context menu item
        /// </summary>
        public string OpenDoorCommand2Text
        {
            get { return LanguageService.GetText(LanguageStringId.OPEN_CONTINUOUSLY); }
        }

        /// <summary>
        /// Gets the localized text for the UnlockDoorAsTimeCode context menu item
        /// </summary>
        public string UnlockDoorAsTimeCodeCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.UNLOCK_AS_TIMEODE); }
        }

        /// <summary>
        /// Gets the localized text for the UnlockDoor context menu item
        /// </summary>
        public string UnlockDoorCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.UNLOCK); }
        }

        /// <summary>
        /// Gets the localized text for the LockDoorCommand header context menu item
        /// </summary>
        public string LockDoorHeaderText
        {
            get { return LanguageService.GetText(LanguageStringId.LOCK_DOOR); }
        }

        /// <summary>
        /// Gets the localized text for the LockDoorAsCode  context menu item
        /// </summary>
        public string LockDoorCodeCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.LOCK_AS_CODE); }
        }

        /// <summary>
        /// Gets the localized text for the BlockDoor context menu item
        /// </summary>
        public string BlockDoorCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.BLOCK_DOOR); }
        }

        /// <summary>
        /// Gets the localized text for the Functions header context menu item
        /// </summary>
        public string FunctionsHeaderText
        {
            get { return LanguageService.GetText(LanguageStringId.OVERRIDE); }
        }

        /// <summary>
        /// Gets the localized text for the ReleaseCard context menu item
        /// </summary>
        public string CardOnlyOnDoorCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.RELEASE_CARD); }
        }

        /// <summary>
        /// Gets the localized text for the ReleasePin context menu item
        /// </summary>
        public string PinOnlyOnDoorCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.RELEASE_PIN); }
        }

        /// <summary>
        /// Gets the localized text for the ReleaseCardAndPin context menu item
        /// </summary>
        public string CardAndPinDoorCommandText
        {
            get { return LanguageService.GetText(LanguageStringId.RELEASE_CARDANDPIN); }
        }

        /// <summary>
        /// Gets the localized text for the Scenario header context menu item
        /// </summary>
        public string ScenarioHeaderText
        {
            get { return LanguageService.GetText(LanguageStringId.SCENARIO); }
        }

        /// <summary>
        /// Gets the localized text for the SaveScenario context menu item
        /// </summary>
        public string SaveScenarioText
        {
            get { return LanguageService.GetText(LanguageStringId.SAVESCENARIO); }
        }

        /// <summary>
        /// Gets the localized text for the Other header context menu item
        /// </summary>
        public string OtherHeaderText
        {
            get { return LanguageService.GetText(LanguageStringId.OTHER); }
        }

        #endregion

    }
}
