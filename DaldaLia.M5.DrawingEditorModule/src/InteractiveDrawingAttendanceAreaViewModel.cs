/*
 * Backs an interactive attendance-area element of a drawing, for either one area or a group of
 * selected areas. It exposes commands that send attendance control commands (adjust counter, reset
 * area, stop counter, stop anti-passback), plus a command that opens the area's attendance card
 * list. Each command's can-execute test reads the matching Allow* flag on the area model.
 * ValidCommands collects the four sendable commands whose test passes, and that result sets
 * ShowScenarioButton. Actions that need a number first show an AttendanceView dialog and parse its
 * text. They then pass a lambda that calls _provider.ControlUnit to
 * InteractiveDrawingHelper.CreateCmdWork, together with the area's entry from the shared unit
 * status dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    #region class InteractiveDrawingAttendanceAreaViewModel

    /// <summary>
    /// ViewModel for interactive drawing attendance area
    /// </summary>
    public class InteractiveDrawingAttendanceAreaViewModel : NotificationObject, IDrawingItemViewModel<DrawingAttendanceAreaModel, AttendanceStatus>
    {
        #region Private Fields

        /// <summary>
        /// Used both to send the area commands and to build the card list view; it is also exposed
        /// read-only through Provider.
        /// </summary>
        private readonly IProvider _provider;

        /// <summary>
        /// Backing field for ShowScenarioButton; it is false until a constructor computes it from
        /// ValidCommands.
        /// </summary>
        private bool _showScenarioButton;

        /// <summary>
        /// Shared dictionary supplied by the caller and keyed by the unit model object (here the
        /// area's AttendanceArea), not by its Id. Every command send looks up its area's status
        /// here, and the ConcurrentDictionary indexer throws KeyNotFoundException when an area has
        /// no entry.
        /// </summary>
        private readonly ConcurrentDictionary<object, AbstractUnitStatus> _unitStatuses;

        #endregion Private Fields

        #region Public Interface

        /// <summary>
        /// Each command is assigned once in a constructor; AllowResetCardCommand is only assigned
        /// by the single-area constructor.
        /// </summary>
        public ICommand AdjustCounterCommand { get; private set; }
        public ICommand AllowResetAreaCommand { get; private set; }
        public ICommand AllowResetCardCommand { get; private set; }
        public ICommand AllowStopCounterCommand { get; private set; }
        public ICommand StopAntiPassbackCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="drawingAttendanceArea">The drawing area</param>
        /// <param name="status">Area status</param>
        /// <param name="provider">Communication provider to use in interactive mode</param>
        /// <param name="unitStatuses">Dict with unitstatuses, for updating during work in interactive mode</param>        
        public InteractiveDrawingAttendanceAreaViewModel(DrawingAttendanceAreaModel drawingAttendanceArea, AttendanceStatus status, IProvider provider, ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            // Status is kept because ShowCardList later builds the card list from
            // Status.AttendanceList.
            Status = status;
            DrawingItem = drawingAttendanceArea;
            _provider = provider;
            _unitStatuses = unitStatuses;
            // Each command is tied to one Allow* flag: the second argument decides CanExecute from
            // IsActivated, and the third hands the same flag object to AggregatedDelegateCommand.
            // The execute lambdas read DrawingItem while the CanExecute lambdas use the
            // constructor argument; both are the same model, since DrawingItem has a private
            // setter assigned only here.
            AdjustCounterCommand = new AggregatedDelegateCommand(
                () => AdjustCounter(DrawingItem),
                () => drawingAttendanceArea.AllowAdjustCounter.IsActivated,
                drawingAttendanceArea.AllowAdjustCounter); ;
            AllowResetAreaCommand = new AggregatedDelegateCommand(
                () => ResetArea(DrawingItem),
                () => drawingAttendanceArea.AllowResetArea.IsActivated,
                drawingAttendanceArea.AllowResetArea);
            // Its CanExecute is always true, so the card list can always be opened; AllowResetCard
            // only controls whether the reset part of the list is visible (see ShowCardList). This
            // command is also left out of ValidCommands.
            AllowResetCardCommand = new AggregatedDelegateCommand(
                () => ShowCardList(DrawingItem),
                () => true,
                drawingAttendanceArea.AllowResetCard);
            AllowStopCounterCommand = new AggregatedDelegateCommand(
                () => StopCounter(DrawingItem),
                () => drawingAttendanceArea.AllowStopCounter.IsActivated,
                drawingAttendanceArea.AllowStopCounter);
            StopAntiPassbackCommand = new AggregatedDelegateCommand(
                () => StopAntiPassback(DrawingItem),
                () => drawingAttendanceArea.AllowStopAntiPassback.IsActivated,
                drawingAttendanceArea.AllowStopAntiPassback);

            // Must run after all commands exist, because ValidCommands calls CanExecute on each of
            // them; the button shows when at least one of the four sendable commands is allowed.
            ShowScenarioButton = (ValidCommands().Count > 0);
        }
        /// <summary>
        /// Group constructor for several selected areas. It reads index 0 for the flag objects, so
        /// the list must hold at least one area, and it leaves DrawingItem, Status and
        /// AllowResetCardCommand unassigned.
        /// </summary>
        public InteractiveDrawingAttendanceAreaViewModel(IList<DrawingAttendanceAreaModel> drawingAttendanceAreas, IProvider provider, ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            _provider = provider;
            _unitStatuses = unitStatuses;
            // For a group, a command can execute when any area has its flag activated. For
            // example, with three areas where only one allows adjusting, AdjustCounterCommand is
            // still enabled. Only the first area's flag object is passed as the third argument.
            AdjustCounterCommand = new AggregatedDelegateCommand(
                () => AdjustCounter(drawingAttendanceAreas),
                () => drawingAttendanceAreas.Any(x => x.AllowAdjustCounter.IsActivated),
                drawingAttendanceAreas[0].AllowAdjustCounter); ;
            AllowResetAreaCommand = new AggregatedDelegateCommand(
                () => ResetArea(drawingAttendanceAreas),
                () => drawingAttendanceAreas.Any(x => x.AllowResetArea.IsActivated),
                drawingAttendanceAreas[0].AllowResetArea);
            AllowStopCounterCommand = new AggregatedDelegateCommand(
                () => StopCounter(drawingAttendanceAreas),
                () => drawingAttendanceAreas.Any(x => x.AllowStopCounter.IsActivated),
                drawingAttendanceAreas[0].AllowStopCounter);
            StopAntiPassbackCommand = new AggregatedDelegateCommand(
                () => StopAntiPassback(drawingAttendanceAreas),
                () => drawingAttendanceAreas.Any(x => x.AllowStopAntiPassback.IsActivated),
                drawingAttendanceAreas[0].AllowStopAntiPassback);

            // Same rule as the single-area form, but a single allowed area in the group is enough
            // to show the button.
            ShowScenarioButton = (ValidCommands().Count > 0);
        }

        #region Properties

        /// <summary>
        /// Sets the visibility of the header for Folder with scenario commands
        /// </summary>
        public bool ShowScenarioButton
        {
            get { return _showScenarioButton; }
            set
            {
                // Returns early when the value is unchanged, so PropertyChanged is raised only on
                // a real change.
                if (value == _showScenarioButton)
                {
                    return;
                }
                _showScenarioButton = value;
                RaisePropertyChanged(() => ShowScenarioButton);
            }
        }

        #endregion Properties

        #region Overriden Methods

        /// <summary>
        /// Returns the attendance area's name
        /// </summary>
        /// <returns>Attendance area's name</returns>
        public override string ToString()
        {
            // Relies on DrawingItem, which only the single-area constructor sets.
            return DrawingItem.AttendanceArea.Name;
        }
        #endregion Overriden Methods

        #endregion Public Interface

        #region Private Methods

        /// <summary>
        /// Activates if the <see cref="DrawingAttendanceAreaModel"/> AllowAdjustCounter property is available
        /// </summary>
        /// <param name="drawingAttendanceArea">Area to Adjust Counter for</param>
        private void AdjustCounter(DrawingAttendanceAreaModel drawingAttendanceArea)
        {
            // The flag is checked again here rather than relying on CanExecute having been tested;
            // when it is off, no dialog is shown and nothing is sent.
            if (!drawingAttendanceArea.AllowAdjustCounter.IsActivated)
            {
                return;
            }

            // Asks the user for the new counter value; cancelling the dialog ends the action
            // without sending anything.
            var attendanceView = new AttendanceView { AttendanceMessage = { Text = LanguageService.GetText((int)CommonViewResources.AttendanceAdjustCounter) } };
            attendanceView.ShowDialog();
            if (!attendanceView.UserPressedOk)
            {
                return;
            }

            // Int32.TryParse with default styles accepts surrounding whitespace and a sign: " 25 "
            // gives 25 and "-3" gives -3. "25a" or "3000000000" (above Int32.MaxValue) give 0, and
            // that 0 is still sent as the counter value.
            Int32 counterValue = 0;
            Int32.TryParse(attendanceView.AttendanceTextBox.Text, out counterValue); // if the text can not be parsed counterValue = 0

            // The send is wrapped in a lambda and handed to CreateCmdWork along with the provider
            // and this area's unit status; the lambda captures counterValue, so the parsed number
            // is what ends up in LCount.
            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(new AttendanceCommand(drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.ADJUST_COUNTER)
                {
                    LCount = counterValue
                }), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);
        }
        private void AdjustCounter(IEnumerable<DrawingAttendanceAreaModel> drawingAttendanceAreas)
        {
            // ContinueIfPropertiesMatched decides from the AllowAdjustCounter property across all
            // areas whether to go on; when it returns false, no dialog is shown and nothing is
            // sent to any area.
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAttendanceAreas, typeof(DrawingAttendanceAreaModel).GetProperty("AllowAdjustCounter")))
            {
                return;
            }

            // One dialog serves the whole group, so every area that receives the command gets the
            // same value.
            var attendanceView = new AttendanceView { AttendanceMessage = { Text = LanguageService.GetText((int)CommonViewResources.AttendanceAdjustCounter) } };
            attendanceView.ShowDialog();
            if (!attendanceView.UserPressedOk)
            {
                return;
            }

            Int32 counterValue = 0;
            Int32.TryParse(attendanceView.AttendanceTextBox.Text, out counterValue); // if the text can not be parsed counterValue = 0

            // Only areas whose flag is activated are sent a command. For example, with areas A and
            // B where only B allows adjusting, a single ADJUST_COUNTER goes to B. Each area gets
            // its own CreateCmdWork call with its own unit status entry.
            foreach (var drawingAttendanceArea in drawingAttendanceAreas.Where(drawingAttendanceArea => drawingAttendanceArea.AllowAdjustCounter.IsActivated))
            {
                InteractiveDrawingHelper.CreateCmdWork(() =>
                    _provider.ControlUnit(new AttendanceCommand(drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.ADJUST_COUNTER)
                    {
                        LCount = counterValue
                    }), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);
            }
        }
        /// <summary>
        /// Activates if the <see cref="DrawingAttendanceAreaModel"/> AllowResetArea property is available
        /// </summary>
        /// <param name="drawingAttendanceArea">The Area to reset allowed persons.</param>
        private void ResetArea(DrawingAttendanceAreaModel drawingAttendanceArea)
        {
            // Reset needs no value, so the RESET command is sent straight away when the flag is on
            // and skipped without any message otherwise.
            if (drawingAttendanceArea.AllowResetArea.IsActivated)
            {
                InteractiveDrawingHelper.CreateCmdWork(() =>
                    _provider.ControlUnit(new AttendanceCommand(
                    drawingAttendanceArea.AttendanceArea.Id,
                    AttendanceCommand.CommandType.RESET)), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);
            }
        }
        private void ResetArea(IEnumerable<DrawingAttendanceAreaModel> drawingAttendanceAreas)
        {
            // Same group gate as the other group actions, checked against AllowResetArea.
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAttendanceAreas, typeof(DrawingAttendanceAreaModel).GetProperty("AllowResetArea")))
            {
                return;
            }
            // No filter is needed here because the single-area ResetArea checks each area's flag
            // itself.
            foreach (var drawingAttendanceArea in drawingAttendanceAreas)
            {
                ResetArea(drawingAttendanceArea);
            }
        }

        /// <summary>
        /// Activates if the <see cref="DrawingAttendanceAreaModel"/> AllowResetCard property is available
        /// </summary>
        /// <param name="drawingAttendanceArea">The to reset attendance cards</param>
        private void ShowCardList(DrawingAttendanceAreaModel drawingAttendanceArea)
        {
            // The list comes from this view model's Status, so this method depends on the
            // single-area constructor having set it.
            var viewModel = new AttendanceListViewModel(Status.AttendanceList);
            var view = new AttendanceListView(_provider, drawingAttendanceArea, _unitStatuses)
            {
                DataContext = viewModel // will force rebind from xaml that a bit late...
            };
            view.AttendanceGrid.Items.Refresh(); //...so for the refreshment of autocolumns datagrid
            // The card list always opens; AllowResetCard only decides whether the reset control is
            // visible or collapsed.
            viewModel.VisibleReset = drawingAttendanceArea.AllowResetCard.IsActivated ? Visibility.Visible : Visibility.Collapsed;
            // A remembered size of 0 means none has been stored yet, so the view keeps its own
            // default; otherwise the size from the last closed card list is reused.
            if (InteractiveDrawingHelper.GetSelectedAttendanceListViewHeight() != 0)
            {
                view.Height = InteractiveDrawingHelper.GetSelectedAttendanceListViewHeight();
            }

            if (InteractiveDrawingHelper.GetSelectedAttendanceListViewWidth() != 0)
            {
                view.Width = InteractiveDrawingHelper.GetSelectedAttendanceListViewWidth();
            }
            view.ShowDialog();
            // Runs after the modal dialog has closed, so the size the user left the window at is
            // stored for the next ShowCardList call.
            InteractiveDrawingHelper.SetSelectedAttendanceListViewHeight(view.Height);
            InteractiveDrawingHelper.SetSelectedAttendanceListViewWidth(view.Width);
        }

        /// <summary>
        /// Activates if the <see cref="DrawingAttendanceAreaModel"/> AllowStopCounter property is available
        /// </summary>
        /// <param name="drawingAttendanceArea">The area to stop the counter for</param>
        private void StopCounter(DrawingAttendanceAreaModel drawingAttendanceArea)
        {
            // As in AdjustCounter, the flag is rechecked, so a direct call with the flag off does
            // nothing.
            if (!drawingAttendanceArea.AllowStopCounter.IsActivated)
            {
                return;
            }

            var attendanceView = new AttendanceView { AttendanceMessage = { Text = LanguageService.GetText((int)CommonViewResources.AttendanceDisableCounter) } };
            attendanceView.ShowDialog();
            if (!attendanceView.UserPressedOk)
            {
                return;
            }

            // The entered number becomes DwTime of a STOP_COUNTER command; text that is unparsable
            // or out of range gives 0.
            Int32 counterDownTimeValue = 0;
            Int32.TryParse(attendanceView.AttendanceTextBox.Text, out counterDownTimeValue); // if the text can not be parsed counterDownTimeValue = 0

            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(new AttendanceCommand(drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.STOP_COUNTER)
                {
                    DwTime = counterDownTimeValue
                }), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);
        }
        private void StopCounter(IEnumerable<DrawingAttendanceAreaModel> drawingAttendanceAreas)
        {
            // Gates on AllowStopCounter before the dialog; the entered value then goes to every
            // area in the group whose flag is activated.
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAttendanceAreas, typeof(DrawingAttendanceAreaModel).GetProperty("AllowStopCounter")))
            {
                return;
            }
            var attendanceView = new AttendanceView { AttendanceMessage = { Text = LanguageService.GetText((int)CommonViewResources.AttendanceDisableCounter) } };
            attendanceView.ShowDialog();
            if (!attendanceView.UserPressedOk)
            {
                return;
            }

            Int32 counterDownTimeValue = 0;
            Int32.TryParse(attendanceView.AttendanceTextBox.Text, out counterDownTimeValue); // if the text can not be parsed counterDownTimeValue = 0
            foreach (var drawingAttendanceArea in drawingAttendanceAreas.Where(drawingAttendanceArea => drawingAttendanceArea.AllowStopCounter.IsActivated))
            {
                InteractiveDrawingHelper.CreateCmdWork(() =>
                    _provider.ControlUnit(new AttendanceCommand(drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.STOP_COUNTER)
                    {
                        DwTime = counterDownTimeValue
                    }), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);
            }
        }

        /// <summary>
        /// Activates if the <see cref="DrawingAttendanceAreaModel"/> AllowStopAntiPassback property is available
        /// </summary>
        /// <param name="drawingAttendanceArea">The area to stop the antipassback for</param>
        private void StopAntiPassback(DrawingAttendanceAreaModel drawingAttendanceArea)
        {
            // Same flow as StopCounter, but the number is sent as DwTime of a STOP_APB command.
            if (!drawingAttendanceArea.AllowStopAntiPassback.IsActivated)
            {
                return;
            }
            var attendanceView = new AttendanceView { AttendanceMessage = { Text = LanguageService.GetText((int)CommonViewResources.AttendanceDisableCounter) } };
            attendanceView.ShowDialog();
            if (!attendanceView.UserPressedOk)
            {
                return;
            }
            // Text that does not parse as an Int32 leaves 0, which is then sent as DwTime.
            Int32 antiPassbackDownTimeValue = 0;
            Int32.TryParse(attendanceView.AttendanceTextBox.Text, out antiPassbackDownTimeValue);

            InteractiveDrawingHelper.CreateCmdWork(() =>
                    _provider.ControlUnit(new AttendanceCommand(drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.STOP_APB)
                    {
                        DwTime = antiPassbackDownTimeValue
                    }), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);

        }
        private void StopAntiPassback(IEnumerable<DrawingAttendanceAreaModel> drawingAttendanceAreas)
        {
            // Gates on AllowStopAntiPassback; when it passes, one dialog value is sent to each
            // allowed area.
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAttendanceAreas, typeof(DrawingAttendanceAreaModel).GetProperty("AllowStopAntiPassback")))
            {
                return;
            }
            var attendanceView = new AttendanceView { AttendanceMessage = { Text = LanguageService.GetText((int)CommonViewResources.AttendanceDisableCounter) } };
            attendanceView.ShowDialog();
            if (!attendanceView.UserPressedOk)
            {
                return;
            }
            Int32 antiPassbackDownTimeValue = 0;
            Int32.TryParse(attendanceView.AttendanceTextBox.Text, out antiPassbackDownTimeValue);

            foreach (var drawingAttendanceArea in drawingAttendanceAreas.Where(drawingAttendanceArea => drawingAttendanceArea.AllowStopAntiPassback.IsActivated))
            {
                InteractiveDrawingHelper.CreateCmdWork(() =>
                        _provider.ControlUnit(new AttendanceCommand(drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.STOP_APB)
                        {
                            DwTime = antiPassbackDownTimeValue
                        }), _provider, _unitStatuses[drawingAttendanceArea.AttendanceArea], false);
            }
        }
        #endregion Private Methods

        #region IDrawingItemViewModel Implementation

        #region Properties

        public DrawingAttendanceAreaModel DrawingItem { get; private set; }
        public AttendanceStatus Status { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Collects, in a fixed order, the commands whose CanExecute is true at the moment of the
        /// call; the card list command is never included. A new list is built on each call, so it
        /// reflects the current flags.
        /// </summary>
        public List<ICommand> ValidCommands()
        {
            var commandsList = new List<ICommand>();
            // null is passed because the CanExecute lambdas ignore their parameter.
            if (AdjustCounterCommand.CanExecute(null))
            {
                commandsList.Add(AdjustCounterCommand);
            }

            if (AllowResetAreaCommand.CanExecute(null))
            {
                commandsList.Add(AllowResetAreaCommand);
            }

            if (AllowStopCounterCommand.CanExecute(null))
            {
                commandsList.Add(AllowStopCounterCommand);
            }

            if (StopAntiPassbackCommand.CanExecute(null))
            {
                commandsList.Add(StopAntiPassbackCommand);
            }

            return commandsList;
        }
        #endregion Public Methods
        #endregion IDrawingItemViewModel Implementation

        #region Language Resources

        /// <summary>
        /// Each text property looks its resource up on every read rather than storing it.
        /// </summary>
        public string FunctionsHeaderText  
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.FunctionsHeader);
            }
        }

        public string AllowResetCardCommandText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.AllowResetCardCommand);
            }
        }

        public string AdjustCounterCommandText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.AdjustCounterCommand);
            }
        }

        public string AllowResetAreaCommandText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.AllowResetAreaCommand);
            }
        }

        public string AllowStopCounterCommandText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.AllowStopCounterCommand);
            }
        }

        public string StopAntiPassbackCommandText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.StopAntiPassbackCommand);
            }
        }

        public string ScenarioHeaderText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.ScenarioHeader);
            }
        }

        public string SaveScenarioText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.SaveScenario);
            }
        }

        #endregion Language Resources

        /// <summary>
        /// Provider
        /// </summary>
        public IProvider Provider
        {
            get { return _provider; }
        }
    }

    #endregion class InteractiveDrawingAttendanceAreaViewModel
}
