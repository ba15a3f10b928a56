/*
 * Tests the interactive drawing item view models against a mocked IProvider whose ControlUnit puts
 * each command into a blocking queue. A shared status dictionary is keyed by each item's model
 * object. Commands run off the test thread, so NextCommand waits up to five seconds for the next
 * queued command and checks its type. The Door and Section helpers build items with the settings
 * the view models read and register a status for each. Tests cover the fields each command sends,
 * failure reporting on the status, enabling by setting, multi-selection and the blink clock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using Moq;
using Xunit;
using static M5ServerTypes.Types;

namespace DrawingEditor.Tests
{
    /// <summary>
    /// The operator commands of the interactive drawing items, as R-Control builds and runs them: each goes to
    /// IProvider.ControlUnit on a worker thread.
    /// </summary>
    public class InteractiveDrawingTests
    {
        private readonly Mock<IProvider> _provider = new Mock<IProvider>();
        /// <summary>
        /// Commands are added on the worker thread and taken on the test thread, so a blocking,
        /// thread-safe queue with a timed take is used.
        /// </summary>
        private readonly BlockingCollection<AbstractRaCliCommand> _sent = new BlockingCollection<AbstractRaCliCommand>();
        /// <summary>
        /// Keyed by the model object an item points at (unit, alarm section, attendance area or
        /// camera); every view model here is handed this dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<object, AbstractUnitStatus> _statuses = new ConcurrentDictionary<object, AbstractUnitStatus>();

        public InteractiveDrawingTests()
        {
            // Each command that reaches ControlUnit is queued by passing the queue's Add as the
            // callback.
            _provider.Setup(p => p.ControlUnit(It.IsAny<AbstractRaCliCommand>())).Callback<AbstractRaCliCommand>(_sent.Add);
        }

        private T NextCommand<T>() where T : AbstractRaCliCommand
        {
            // TryTake blocks until a command arrives or five seconds pass; a false result fails
            // with this message instead of hanging the test.
            Assert.True(_sent.TryTake(out var command, TimeSpan.FromSeconds(5)), "no command was sent");
            return Assert.IsType<T>(command);
        }

        private DrawingDoorModel Door(int unitId, bool allowReset)
        {
            // A local factory, so each timed setting is a separate object with a span of 30.
            BoolWithTimeSpanPropertyModel Timed() => new BoolWithTimeSpanPropertyModel { TimeSpan = 30 };
            var door = new DrawingDoorModel
            {
                Unit = new UnitLiteModel { Id = unitId, UnitId = unitId, Name = "Door " + unitId },
                AllowDoorReset = new BoolPropertyModel { IsActivated = allowReset },
                AllowBlockDoor = Timed(), AllowSetCardAndPinOnDoor = Timed(), AllowSetCardOnlyOnDoor = Timed(),
                AllowSetPinOnlyOnDoor = Timed(), AllowUnlockDoor = Timed(), AllowUnlockDoorAsTimeCode = Timed(),
                AllowDoorOpenType1 = new BoolWithAccessLevelPropertyModel(), AllowDoorOpenType2 = new BoolWithAccessLevelPropertyModel(),
                AllowLockDoorAsCode = new BoolWithAccessLevelPropertyModel(),
                OpenedIcon = new DrawingItemIconPropertyModel(), ClosedIcon = new DrawingItemIconPropertyModel()
            };
            // The door's status is stored under its Unit object, the same key used later to read
            // it back.
            _statuses[door.Unit] = new DoorStatus(door, null, null);
            return door;
        }

        private DrawingAlarmSectionModel Section(int unitId, int port)
        {
            var section = new DrawingAlarmSectionModel
            {
                AlarmSection = new AlarmSectionModel { UnitId = unitId, InputPortNumber = port },
                AllowIncludeSection = new BoolPropertyModel { IsActivated = true },
                AllowOmitSectionPermanently = new BoolPropertyModel { IsActivated = true },
                AllowOmitSectionResuming = new BoolPropertyModel(), AllowOmitSectionUntilAlarmOn = new BoolPropertyModel(),
                AllowOmitSectionUntilNextAlarmOn = new BoolPropertyModel(),
                AllowResetSectionAfterAlarm = new BoolPropertyModel { IsActivated = true }
            };
            _statuses[section.AlarmSection] = new AlarmSectionStatus(section, null, null);
            return section;
        }

        [Fact]
        public void ResettingADoorSendsTheDoorCommandToItsUnit()
        {
            var door = new InteractiveDrawingDoorViewModel(Door(17, true), null, _provider.Object, _statuses);

            door.ResetDoorCommand.Execute(null);

            var command = NextCommand<DoorCommand>();
            Assert.Equal(17, command.UnitId);
            Assert.Equal((int)DoorControl.RESET, command.CommandNumber);
        }

        [Fact]
        public void AFailedCommandIsShownOnTheItemsStatus()
        {
            var model = Door(5, true);
            // Replaces the queuing setup, so ControlUnit now throws and nothing is queued.
            _provider.Setup(p => p.ControlUnit(It.IsAny<AbstractRaCliCommand>())).Throws(new InvalidOperationException("unit offline"));
            var status = _statuses[model.Unit];
            // A blocking collection because the notice may arrive after Execute has returned.
            var changed = new BlockingCollection<string>();
            status.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            new InteractiveDrawingDoorViewModel(model, null, _provider.Object, _statuses).ResetDoorCommand.Execute(null);

            // Waits for any property change before reading ResponseMessage, which must hold the
            // exception's message.
            Assert.True(changed.TryTake(out var name, TimeSpan.FromSeconds(5)));
            Assert.Equal("unit offline", status.ResponseMessage);
        }

        [Fact]
        public void ACommandIsOfferedOnlyWhileItsSettingAllowsIt()
        {
            var model = Door(3, false);
            var door = new InteractiveDrawingDoorViewModel(model, null, _provider.Object, _statuses);
            var changes = 0;
            // Counts CanExecuteChanged raises; activating AllowDoorReset below must raise exactly
            // one.
            door.ResetDoorCommand.CanExecuteChanged += (s, e) => changes++;

            Assert.False(door.ResetDoorCommand.CanExecute(null));
            Assert.DoesNotContain(door.ResetDoorCommand, door.ValidCommands());

            model.AllowDoorReset.IsActivated = true;

            Assert.Equal(1, changes);
            Assert.True(door.ResetDoorCommand.CanExecute(null));
            // The single valid command carries, as its Tag, the setting that enables it.
            Assert.Same(model.AllowDoorReset, ((AggregatedDelegateCommand)door.ValidCommands().Single()).Tag);
        }

        /// <summary>
        /// Each case names a command property, the control it must send and the extra parameter;
        /// for example, OmitSectionPermanentlyCommand sends IncludeSection with 3.
        /// </summary>
        [Theory]
        [InlineData(nameof(InteractiveDrawingAlarmSectionViewModel.IncludeSectionCommand), AlarmSectionControl.IncludeSection, 0)]
        [InlineData(nameof(InteractiveDrawingAlarmSectionViewModel.OmitSectionPermanentlyCommand), AlarmSectionControl.IncludeSection, 3)]
        [InlineData(nameof(InteractiveDrawingAlarmSectionViewModel.ResetSectionAfterAlarmCommand), AlarmSectionControl.ResetSection, 9)]
        public void SectionCommandsSendTheControlAndOmitModeForTheSectionsInput(string commandName, AlarmSectionControl control, int extraParam)
        {
            // Unit 8 and input port 4 must come back as UnitId and IoId.
            var section = new InteractiveDrawingAlarmSectionViewModel(Section(8, 4), null, _provider.Object, _statuses);

            ((AggregatedDelegateCommand)typeof(InteractiveDrawingAlarmSectionViewModel).GetProperty(commandName).GetValue(section)).Execute();

            var command = NextCommand<AlarmSectionCommand>();
            Assert.Equal(new[] { 8, 4, (int)control, extraParam }, new[] { command.UnitId, command.IoId, command.CommandNumber, command.ExtraParam });
        }

        [Fact]
        public void ACommandOnASelectionGoesToEverySelectedItemOfOneKind()
        {
            var sections = new ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>>
            {
                new InteractiveDrawingAlarmSectionViewModel(Section(1, 1), null, _provider.Object, _statuses),
                new InteractiveDrawingAlarmSectionViewModel(Section(2, 5), null, _provider.Object, _statuses)
            };

            // Two items of the same kind give one combined item; its 3 valid commands match the
            // three settings that Section activates.
            var selection = (InteractiveDrawingAlarmSectionViewModel)CommandsView.CreateMultiSelectItem(sections, _statuses);
            Assert.Equal(3, selection.ValidCommands().Count);
            selection.IncludeSectionCommand.Execute(null);

            // One command per selected item, and the order is not relied on, so the unit ids are
            // sorted before comparing.
            var units = new[] { NextCommand<AlarmSectionCommand>(), NextCommand<AlarmSectionCommand>() }.Select(c => c.UnitId).OrderBy(id => id);
            Assert.Equal(new[] { 1, 2 }, units);

            // Adding a door mixes kinds, and then no combined item is made.
            sections.Add(new InteractiveDrawingDoorViewModel(Door(9, true), null, _provider.Object, _statuses));
            Assert.Null(CommandsView.CreateMultiSelectItem(sections, _statuses));
        }

        [Fact]
        public void AttendanceAndCameraCommandsNameTheirAreaAndCamera()
        {
            var area = new DrawingAttendanceAreaModel
            {
                AttendanceArea = new AttendanceAreaModel { Id = 12 },
                AllowAdjustCounter = new BoolPropertyModel(), AllowResetArea = new BoolPropertyModel { IsActivated = true },
                AllowResetCard = new BoolPropertyModel(), AllowStopAntiPassback = new BoolPropertyModel(), AllowStopCounter = new BoolPropertyModel()
            };
            // The attendance area and camera statuses are registered by hand, as the helpers do
            // for doors and sections.
            _statuses[area.AttendanceArea] = new AttendanceStatus(area, null, null);
            var camera = new DrawingCameraModel
            {
                Camera = new CameraModel { Id = 6, VideoSystemId = 2 },
                AllowActivate = new BoolPropertyModel { IsActivated = true }, AllowInActivate = new BoolPropertyModel(),
                AllowShowImage = new BoolPropertyModel(), AllowHideImage = new BoolPropertyModel()
            };
            _statuses[camera.Camera] = new CameraStatus(camera, null, null);

            new InteractiveDrawingAttendanceAreaViewModel(area, null, _provider.Object, _statuses).AllowResetAreaCommand.Execute(null);
            var reset = NextCommand<AttendanceCommand>();
            new InteractiveDrawingCameraViewModel(camera, null, _provider.Object, _statuses).ActivateCommand.Execute(null);
            var activate = NextCommand<CameraCommand>();

            // The area sends its id 12 as Id; the camera sends its id 6 and video system 2.
            Assert.Equal(new[] { 12, (int)AttendanceCommand.CommandType.RESET }, new[] { reset.Id, reset.CommandNumber });
            Assert.Equal(new[] { 6, 2, (int)CameraCommand.CommandType.ACTIVATE }, new[] { activate.Id, activate.VideoSystemId, activate.CommandNumber });
        }

        [Fact]
        public void TheBlinkClockTurnsOnAndOff()
        {
            // Ticks arrive asynchronously, so phases go into a blocking queue and the test waits
            // up to three seconds for each of two ticks, which must differ.
            var phases = new BlockingCollection<bool>();
            EventHandler<TickEventArgs> handler = (s, e) => phases.Add(e.IsOn);
            VisualTickManager.Instance.TickChange += handler;
            try
            {
                Assert.True(phases.TryTake(out var first, TimeSpan.FromSeconds(3)));
                Assert.True(phases.TryTake(out var second, TimeSpan.FromSeconds(3)));
                Assert.NotEqual(first, second);
            }
            finally
            {
                // Unsubscribes in finally because the clock is a shared singleton that would
                // otherwise keep adding to this test's queue.
                VisualTickManager.Instance.TickChange -= handler;
            }
        }
    }
}
