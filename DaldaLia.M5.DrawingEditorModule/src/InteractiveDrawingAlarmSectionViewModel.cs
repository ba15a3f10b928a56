/*
 * Drives the interactive drawing of one alarm section, or of a group of sections. It turns the
 * section's status into red, yellow and gray background flags, and exposes six commands that send
 * section control requests through the provider. The single-section constructor subscribes to the
 * status's change notifications and to the shared visual tick, so PropertyUpdated recomputes the
 * flags whenever either fires. The group constructor binds each command to a bulk method that
 * checks the sections through InteractiveDrawingHelper, then runs the single-section sender for
 * every section whose permission is activated. ValidCommands lists the commands that can currently
 * run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static M5ServerTypes.Types;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// Представляет охранные разделы.
    /// </summary>
    public class InteractiveDrawingAlarmSectionViewModel : NotificationObject,
		IDrawingItemViewModel<DrawingAlarmSectionModel, AlarmSectionStatus>
    {
        /// <summary>
        /// Gateway for outgoing control requests; each sender passes it both to the command lambda
        /// and to InteractiveDrawingHelper.CreateCmdWork.
        /// </summary>
        private readonly IProvider _provider;

        /// <summary>
        /// Backing fields for the three background flags; PropertyUpdated keeps at most one of them
        /// true at a time.
        /// </summary>
        private bool _redBackgroundOn;
        private bool _yellowBackgroundOn;
        private bool _grayBackgroundOn;

        /// <summary>
        /// Backing field for ShowScenarioButton, which is set only in the constructors.
        /// </summary>
        private bool _showScenarioButton;

		/// <summary>
		/// Shared dictionary of unit statuses keyed by the alarm section model object; every sender
		/// looks up its section here, so a section missing from it makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		private readonly ConcurrentDictionary<object, AbstractUnitStatus> _unitStatuses;
        
        public DrawingAlarmSectionModel DrawingItem { get; private set; }
		public AlarmSectionStatus Status { get; private set; }

		public ICommand IncludeSectionCommand { get; private set; }
        public ICommand OmitSectionPermanentlyCommand { get; private set; }
        public ICommand OmitSectionResumingCommand { get; private set; }
        public ICommand OmitSectionUntilAlarmOnCommand { get; private set; }
        public ICommand OmitSectionUntilNextAlarmOnCommand { get; private set; }
        public ICommand ResetSectionAfterAlarmCommand { get; private set; }

        /// <summary>
        /// Single-section mode: the commands act on DrawingItem.AlarmSection, and their
        /// availability follows the matching Allow permission of this drawing item.
        /// </summary>
        public InteractiveDrawingAlarmSectionViewModel(DrawingAlarmSectionModel drawingAlarmSection, AlarmSectionStatus status,
            IProvider provider, ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            _unitStatuses = unitStatuses;

            Status = status;

            // With a null status no handler is attached, and PropertyUpdated clears every
            // background flag on each tick.
            if (Status != null)
                Status.PropertyChanged += PropertyUpdated;

            DrawingItem = drawingAlarmSection;

            _provider = provider;

            // The tick event is what makes an active alarm blink: on each tick, PropertyUpdated
            // copies VisualTickManager.Instance.IsOn into RedBackgroundOn.
            VisualTickManager.Instance.TickChange += PropertyUpdated;
            // Sets the initial colors right away rather than waiting for the first status change
            // or tick; this must follow the assignment of Status.
            PropertyUpdated(this, null);

            // The execute lambda reads DrawingItem, while the can-execute lambda and the third
            // argument use the constructor parameter; both refer to the same model object.
            IncludeSectionCommand = new AggregatedDelegateCommand(() => IncludeSection(DrawingItem.AlarmSection),
                () => drawingAlarmSection.AllowIncludeSection.IsActivated, drawingAlarmSection.AllowIncludeSection);

            OmitSectionPermanentlyCommand = new AggregatedDelegateCommand(() => OmitSectionPermanently(DrawingItem.AlarmSection),
                () => drawingAlarmSection.AllowOmitSectionPermanently.IsActivated, drawingAlarmSection.AllowOmitSectionPermanently);

            OmitSectionResumingCommand = new AggregatedDelegateCommand(() => OmitSectionResuming(DrawingItem.AlarmSection),
                () => drawingAlarmSection.AllowOmitSectionResuming.IsActivated, drawingAlarmSection.AllowOmitSectionResuming);

            OmitSectionUntilAlarmOnCommand = new AggregatedDelegateCommand(() => OmitSectionUntilAlarmOn(DrawingItem.AlarmSection),
                () => drawingAlarmSection.AllowOmitSectionUntilAlarmOn.IsActivated, drawingAlarmSection.AllowOmitSectionUntilAlarmOn);

            OmitSectionUntilNextAlarmOnCommand = new AggregatedDelegateCommand(() => OmitSectionUntilNextAlarmOn(DrawingItem.AlarmSection),
                () => drawingAlarmSection.AllowOmitSectionUntilNextAlarmOn.IsActivated, drawingAlarmSection.AllowOmitSectionUntilNextAlarmOn);

            ResetSectionAfterAlarmCommand = new AggregatedDelegateCommand(() => ResetSectionAfterAlarm(DrawingItem.AlarmSection),
                () => drawingAlarmSection.AllowResetSectionAfterAlarm.IsActivated, drawingAlarmSection.AllowResetSectionAfterAlarm);

            // Computed once from the commands' current CanExecute results; later permission
            // changes do not update this flag in this code.
            ShowScenarioButton = ValidCommands().Count > 0;
        }

		/// <summary>
		/// Group mode: DrawingItem and Status stay unset and no status or tick handlers are
		/// attached, so the background flags keep their default false. The list must hold at least
		/// one section, because alarmSections[0] is read for every command.
		/// </summary>
		public InteractiveDrawingAlarmSectionViewModel(IList<DrawingAlarmSectionModel> alarmSections, 
			IProvider provider, ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
		{
			_unitStatuses = unitStatuses;
            _provider = provider;

            // A command is enabled when any section in the group allows the action. The third
            // argument is taken from the first section only.
            IncludeSectionCommand = new AggregatedDelegateCommand(() => IncludeAllSections(alarmSections),
                () => alarmSections.Any(x => x.AllowIncludeSection.IsActivated), alarmSections[0].AllowIncludeSection);

            OmitSectionPermanentlyCommand = new AggregatedDelegateCommand(() => OmitAllSectionsPermanently(alarmSections),
                () => alarmSections.Any(x => x.AllowOmitSectionPermanently.IsActivated), alarmSections[0].AllowOmitSectionPermanently);

            OmitSectionResumingCommand = new AggregatedDelegateCommand(() => OmitAllSectionsResuming(alarmSections),
                () => alarmSections.Any(x => x.AllowOmitSectionResuming.IsActivated), alarmSections[0].AllowOmitSectionResuming);

            OmitSectionUntilAlarmOnCommand = new AggregatedDelegateCommand(() => OmitAllSectionsUntilAlarmOn(alarmSections),
                () => alarmSections.Any(x => x.AllowOmitSectionUntilAlarmOn.IsActivated), alarmSections[0].AllowOmitSectionUntilAlarmOn);

            OmitSectionUntilNextAlarmOnCommand = new AggregatedDelegateCommand(() => OmitAllSectionsUntilNextAlarmOn(alarmSections),
                () => alarmSections.Any(x => x.AllowOmitSectionUntilNextAlarmOn.IsActivated), alarmSections[0].AllowOmitSectionUntilNextAlarmOn);

            ResetSectionAfterAlarmCommand = new AggregatedDelegateCommand(() => ResetAllSectionsAfterAlarm(alarmSections),
                () => alarmSections.Any(x => x.AllowResetSectionAfterAlarm.IsActivated), alarmSections[0].AllowResetSectionAfterAlarm);

            ShowScenarioButton = ValidCommands().Count > 0;
        }

        /// <summary>
        /// Tells the view whether the scenario button is needed; it is true when at least one
        /// command could run at construction.
        /// </summary>
        public bool ShowScenarioButton
        {
            get { return _showScenarioButton; }
            set
            {
                // The equality check in this and the background setters matters because
                // PropertyUpdated reassigns the flags on every tick. Change notifications fire
                // only when a value actually flips.
                if (value == _showScenarioButton)
                    return;

                _showScenarioButton = value;

                RaisePropertyChanged(() => ShowScenarioButton);
            }
        }

        public bool YellowBackgroundOn
        {
            get { return _yellowBackgroundOn; }
            set
            {
                if (_yellowBackgroundOn == value)
                    return;

                _yellowBackgroundOn = value;

                RaisePropertyChanged(() => YellowBackgroundOn);
            }
        }

        public bool GrayBackgroundOn
        {
            get { return _grayBackgroundOn; }
            set
            {
                if (_grayBackgroundOn == value)
                    return;

                _grayBackgroundOn = value;

                RaisePropertyChanged(() => GrayBackgroundOn);
            }
        }

        public bool RedBackgroundOn
        {
            get { return _redBackgroundOn; }
            set
            {
                if (value == _redBackgroundOn)
                    return;

                _redBackgroundOn = value;

                RaisePropertyChanged(() => RedBackgroundOn);
            }
        }

		/// <summary>
		/// Shared handler for the status's PropertyChanged and the tick event; the arguments are
		/// ignored, so the constructor calls it with null.
		/// </summary>
		private void PropertyUpdated(object sender, EventArgs e)
		{
			// Branch order sets priority. An active section wins over one needing signing, which
			// wins over the state switch. For example, IsActive true with NeedSigning true gives
			// blinking red, not steady red.
			if (Status == null)
			{
				RedBackgroundOn = false;
				YellowBackgroundOn = false;
				GrayBackgroundOn = false;
				return;
			}

			// Включен красный фон раздела
			if (Status.IsActive)
			{
				// Blinking red: the flag toggles with the shared tick, so every active section on
				// screen blinks in step.
				RedBackgroundOn = VisualTickManager.Instance.IsOn;
				YellowBackgroundOn = false;
				GrayBackgroundOn = false;
			}
			// Выключен красный фон раздела, но раздел требует подтвержения снятия
			else if (Status.NeedSigning)
			{
				// Steady red, independent of the tick, until signing is no longer required.
				RedBackgroundOn = true;
				YellowBackgroundOn = false;
				GrayBackgroundOn = false;
			}
			// Выключен красный фон раздела
			else
			{
				RedBackgroundOn = false;

                // Both alarm-occurred states give yellow, and NoAlarm gives gray. Any other state
                // leaves the section with no background.
                switch (Status.AlarmSectionState)
                {
                    case AlarmSectionState.AlarmOccured:
                    case AlarmSectionState.AlarmOccuredUntilNextAlarmOn:
                        YellowBackgroundOn = true;
                        GrayBackgroundOn = false;
                        break;

                    case AlarmSectionState.NoAlarm:
                        YellowBackgroundOn = false;
                        GrayBackgroundOn = true;
                        break;

                    default:
                        YellowBackgroundOn = false;
                        GrayBackgroundOn = false;
                        break;
                }
			}
		}

        /// <summary>
        /// Display text falls back to the section's type name when it has no name. This relies on
        /// DrawingItem, which only the single-section constructor sets.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(DrawingItem.AlarmSection.Name) ? DrawingItem.AlarmSection.TypeName
                : DrawingItem.AlarmSection.Name;
        }

        /// <summary>
        /// Every single-section sender follows this pattern: build an AlarmSectionCommand from the
        /// section's unit id and input port, and send it via ControlUnit inside the work created by
        /// CreateCmdWork. The section's unit status and false are passed to the helper as well.
        /// </summary>
        private void IncludeSection(AlarmSectionModel alarmSection)
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
            {
                // Include uses ExtraParam 0 with AlarmSectionControl.IncludeSection.
                AlarmSectionCommand command = new AlarmSectionCommand(alarmSection.UnitId, alarmSection.InputPortNumber,
                    AlarmSectionControl.IncludeSection) { ExtraParam = 0 };

                _provider.ControlUnit(command);

            }, _provider, _unitStatuses[alarmSection], false);
        }

        /// <summary>
        /// Every bulk method follows this pattern. The helper gets the group and the reflected
        /// permission property, and a false result cancels the whole operation before anything is
        /// sent.
        /// </summary>
        private void IncludeAllSections(IEnumerable<DrawingAlarmSectionModel> drawingAlarmSections)
        {
            // The property is found by its name as a string, so renaming AllowIncludeSection on
            // DrawingAlarmSectionModel makes GetProperty return null here.
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAlarmSections, typeof(DrawingAlarmSectionModel).
                GetProperty("AllowIncludeSection")))
                return;

            // Sections whose permission is not activated are skipped, so a mixed group sends
            // commands only to the allowed sections, one per section.
            foreach (var drawingSection in drawingAlarmSections.Where(drawingSection => drawingSection.AllowIncludeSection.IsActivated))
            {
                IncludeSection(drawingSection.AlarmSection);
            }
        }

        /// <summary>
        /// Permanent omission sends the same control code as include; only ExtraParam 3 tells the
        /// unit which action to take.
        /// </summary>
        private void OmitSectionPermanently(AlarmSectionModel alarmSection)
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
            {
                // The five include and omit senders differ only in ExtraParam: 0, 3, 1, 4 and 2.
                // Changing a value changes which action the unit performs.
                AlarmSectionCommand command = new AlarmSectionCommand(alarmSection.UnitId, alarmSection.InputPortNumber,
                    AlarmSectionControl.IncludeSection) { ExtraParam = 3 };

                _provider.ControlUnit(command);

            }, _provider, _unitStatuses[alarmSection], false);
        }

        /// <summary>
        /// Bulk counterpart of OmitSectionPermanently, gated by AllowOmitSectionPermanently on
        /// every section.
        /// </summary>
        private void OmitAllSectionsPermanently(IEnumerable<DrawingAlarmSectionModel> drawingAlarmSections)
        {
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAlarmSections, typeof(DrawingAlarmSectionModel)
                .GetProperty("AllowOmitSectionPermanently")))
                return;

            foreach (var drawingSection in drawingAlarmSections.Where(drawingSection => drawingSection.AllowOmitSectionPermanently.IsActivated))
            {
                OmitSectionPermanently(drawingSection.AlarmSection);
            }
        }

        /// <summary>
        /// Resuming omission uses ExtraParam 1.
        /// </summary>
        private void OmitSectionResuming(AlarmSectionModel alarmSection)
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
            {
                AlarmSectionCommand command = new AlarmSectionCommand(alarmSection.UnitId, alarmSection.InputPortNumber,
                    AlarmSectionControl.IncludeSection) { ExtraParam = 1 };

                _provider.ControlUnit(command);

            }, _provider, _unitStatuses[alarmSection], false);
        }

        private void OmitAllSectionsResuming(IEnumerable<DrawingAlarmSectionModel> drawingAlarmSections)
        {
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAlarmSections, typeof(DrawingAlarmSectionModel)
                .GetProperty("AllowOmitSectionResuming")))
                return;

            foreach (var drawingSection in drawingAlarmSections.Where(drawingSection => drawingSection.AllowOmitSectionResuming.IsActivated))
            {
                OmitSectionResuming(drawingSection.AlarmSection);
            }
        }

        /// <summary>
        /// Omission until alarm on uses ExtraParam 4.
        /// </summary>
        private void OmitSectionUntilAlarmOn(AlarmSectionModel alarmSection)
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
            {
                AlarmSectionCommand command = new AlarmSectionCommand(alarmSection.UnitId, alarmSection.InputPortNumber,
                    AlarmSectionControl.IncludeSection) { ExtraParam = 4 };

                _provider.ControlUnit(command);

            }, _provider, _unitStatuses[alarmSection], false);
        }

        private void OmitAllSectionsUntilAlarmOn(IEnumerable<DrawingAlarmSectionModel> drawingAlarmSections)
        {
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAlarmSections, typeof(DrawingAlarmSectionModel)
                .GetProperty("AllowOmitSectionUntilAlarmOn")))
                return;

            foreach (var drawingSection in drawingAlarmSections.Where(drawingSection => drawingSection.AllowOmitSectionUntilAlarmOn.IsActivated))
            {
                OmitSectionUntilAlarmOn(drawingSection.AlarmSection);
            }
        }

        /// <summary>
        /// Omission until the next alarm on uses ExtraParam 2.
        /// </summary>
        private void OmitSectionUntilNextAlarmOn(AlarmSectionModel alarmSection)
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
            {
                AlarmSectionCommand command = new AlarmSectionCommand(alarmSection.UnitId, alarmSection.InputPortNumber,
                    AlarmSectionControl.IncludeSection) { ExtraParam = 2 };

                _provider.ControlUnit(command);

            }, _provider, _unitStatuses[alarmSection], false);
        }

        private void OmitAllSectionsUntilNextAlarmOn(IEnumerable<DrawingAlarmSectionModel> drawingAlarmSections)
        {
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAlarmSections, typeof(DrawingAlarmSectionModel)
                .GetProperty("AllowOmitSectionUntilNextAlarmOn")))
                return;

            foreach (var drawingSection in drawingAlarmSections.Where(drawingSection => drawingSection.AllowOmitSectionUntilNextAlarmOn.IsActivated))
            {
                OmitSectionUntilNextAlarmOn(drawingSection.AlarmSection);
            }
        }

        /// <summary>
        /// Reset is the only sender that uses AlarmSectionControl.ResetSection, with ExtraParam 9.
        /// </summary>
        private void ResetSectionAfterAlarm(AlarmSectionModel alarmSection)
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
            {
                // The command is built inside the lambda, so it is created only when CreateCmdWork
                // runs that work.
                AlarmSectionCommand command = new AlarmSectionCommand(alarmSection.UnitId, alarmSection.InputPortNumber,
                    AlarmSectionControl.ResetSection) { ExtraParam = 9 };

                _provider.ControlUnit(command);

            }, _provider, _unitStatuses[alarmSection], false);
        }

        /// <summary>
        /// Bulk reset; sections without an activated AllowResetSectionAfterAlarm are left out.
        /// </summary>
        private void ResetAllSectionsAfterAlarm(IEnumerable<DrawingAlarmSectionModel> drawingAlarmSections)
        {
            if (!InteractiveDrawingHelper.ContinueIfPropertiesMatched(drawingAlarmSections, typeof(DrawingAlarmSectionModel)
                .GetProperty("AllowResetSectionAfterAlarm")))
                return;

            foreach (var drawingSection in drawingAlarmSections.Where(drawingSection => drawingSection.AllowResetSectionAfterAlarm.IsActivated))
            {
                ResetSectionAfterAlarm(drawingSection.AlarmSection);
            }
        }

        /// <summary>
        /// Returns the commands whose CanExecute(null) is true, in a fixed order: include, the four
        /// omit variants, then reset. An empty list means no action is currently allowed.
        /// </summary>
        public List<ICommand> ValidCommands()
        {
            List<ICommand> validCommand = new List<ICommand>();

            if (IncludeSectionCommand.CanExecute(null))
                validCommand.Add(IncludeSectionCommand);
            if (OmitSectionPermanentlyCommand.CanExecute(null))
                validCommand.Add(OmitSectionPermanentlyCommand);
            if (OmitSectionResumingCommand.CanExecute(null))
                validCommand.Add(OmitSectionResumingCommand);
            if (OmitSectionUntilAlarmOnCommand.CanExecute(null))
                validCommand.Add(OmitSectionUntilAlarmOnCommand);
            if (OmitSectionUntilNextAlarmOnCommand.CanExecute(null))
                validCommand.Add(OmitSectionUntilNextAlarmOnCommand);
            if (ResetSectionAfterAlarmCommand.CanExecute(null))
                validCommand.Add(ResetSectionAfterAlarmCommand);
            
            return validCommand;
        }

        /// <summary>
        /// Exposes the same provider instance that the senders use.
        /// </summary>
        public IProvider Provider { get { return _provider; } }

        #region Локализованные свойства
		/// <summary>
		/// Header and item texts for the section's command menu, fetched from LanguageService by
		/// numeric text id on every read.
		/// </summary>
		public string ResetHeaderText { get { return LanguageService.GetText(62080); } }
        public string ResetSectionAfterAlarmCommandText { get { return LanguageService.GetText(62082); } }

		public string IncludeHeaderText { get { return LanguageService.GetText(62081); } }
        public string IncludeSectionCommandText { get { return LanguageService.GetText(62083); } }

        public string OmitHeaderText { get { return LanguageService.GetText(62039); } }
        public string OmitSectionPermanentlyCommandText { get { return LanguageService.GetText(62040); } }
        public string OmitSectionResumingCommandText { get { return LanguageService.GetText(62041); } }
        public string OmitSectionUntilAlarmOnCommandText { get { return LanguageService.GetText(62042); } }
        public string OmitSectionUntilNextAlarmOnCommandText { get { return LanguageService.GetText(62043); } }

        public string ScenarioHeaderText { get { return LanguageService.GetText(62113); } }
        public string SaveScenarioText { get { return LanguageService.GetText(62114); } }
        #endregion
    }
}
