/*
 * Tests R-Control rules without WPF. Create builds view models and managers without running their
 * constructors and sets only the private fields a test needs, and Call reaches non-public methods.
 * Each test gets its own settings directory under the temp folder; a mocked configuration reports
 * it as UserSettingsDirectory, and Dispose deletes it. The tests cover the scenario and settings
 * XML files, paging and filtering of the system list, and alarms pushed through a TestService and
 * Provider. They also cover a section's display values, the section state chosen from a status
 * event, and the parsing of alarm text parameters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Input;
using System.Xml.Serialization;
using ApplicationConfiguration;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RControl;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Proxy;
using Moq;
using Proxy.Tests;
using Xunit;
using static M5ServerTypes.Types;

namespace RControl.Tests
{
    /// <summary>
    /// R-Control's rules that run without WPF. Its view models are WPF classes whose constructors build WPF
    /// views, so they are made without a constructor and given the fields that the rule under test reads.
    /// </summary>
    public class RControlTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes to its own folder.
        /// </summary>
        private readonly string _settingsDirectory = Path.Combine(Path.GetTempPath(), "RControl.Tests." + Guid.NewGuid().ToString("N"));

        public RControlTests()
        {
            Directory.CreateDirectory(_settingsDirectory);
        }

        public void Dispose()
        {
            Directory.Delete(_settingsDirectory, true);
        }

        private static T Create<T>(params (string Field, object Value)[] fields)
        {
            // No constructor and no field initializer runs, so every field not set below is null,
            // zero or false.
            var obj = (T)FormatterServices.GetUninitializedObject(typeof(T));
            foreach (var (field, value) in fields)
                typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, value);
            return obj;
        }

        private static object Call(object obj, string method, params object[] args)
        {
            try
            {
                return obj.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(obj, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception instead of the reflection wrapper, so the
                // test sees the real exception type.
                throw e.InnerException;
            }
        }

        private IApplicationConfiguration Configuration()
        {
            // Only the settings directory is set up; every other member returns Moq's default.
            var configuration = new Mock<IApplicationConfiguration>();
            configuration.Setup(c => c.UserSettingsDirectory).Returns(_settingsDirectory);
            return configuration.Object;
        }

        [Fact]
        public void A_saved_scenario_is_written_with_all_scenarios_to_the_scenario_file_and_the_list_is_sorted_by_name()
        {
            var scenarios = Create<ScenariosViewModel>(("_applicationConfiguration", Configuration()));
            scenarios.Scenarios = new ObservableCollection<Scenario> { new Scenario { Name = "beta", UserName = "other" }, new Scenario { Name = "Alpha" } };

            scenarios.AddScenario(new Scenario
            {
                Name = "charlie", ShortcutKey = Key.F5, CommandName = "OpenDoorCommand1", ShowConfirmation = true,
                SystemName = "S", UserName = "U", ServerLocation = "L", DoorIds = { 3, 4 }, AlarmSectionIds = { 7 }
            });
            // A null scenario adds nothing: the list still has three names afterwards.
            scenarios.AddScenario(null);

            // The list is sorted by name: "Alpha", then "beta", then "charlie".
            Assert.Equal(new[] { "Alpha", "beta", "charlie" }, scenarios.Scenarios.Select(s => s.Name));
            // LoadScenarios reads the file with this serializer (its error path needs WPF, so it is not run here).
            ScenarioList file;
            using (var reader = new StreamReader(Path.Combine(_settingsDirectory, "RControlScenarios.xml")))
                file = (ScenarioList)new XmlSerializer(typeof(ScenarioList)).Deserialize(reader);
            // The file holds every scenario, including another user's, in the order they were
            // added, not in the list's sorted order.
            Assert.Equal(new[] { "beta", "Alpha", "charlie" }, file.Items.Select(s => s.Name));
            var charlie = file.Items[2];
            Assert.Equal(Key.F5, charlie.ShortcutKey);
            Assert.Equal("OpenDoorCommand1", charlie.CommandName);
            Assert.True(charlie.ShowConfirmation);
            Assert.Equal(new[] { 3, 4 }, charlie.DoorIds);
            Assert.Equal(new[] { 7 }, charlie.AlarmSectionIds);
            // A list left unset is written and read back as empty, not null.
            Assert.Empty(charlie.AlarmAreaIds);
            Assert.Equal(("S", "U", "L"), (charlie.SystemName, charlie.UserName, charlie.ServerLocation));
        }

        [Fact]
        public void The_settings_file_keeps_each_users_settings_and_a_setting_without_start_drawing_opens_none()
        {
            var path = Path.Combine(_settingsDirectory, "RControlSettings.xml");
            var serializer = new XmlSerializer(typeof(RControlSettingsList));
            var setting = new RControlSetting { Guid = "g", SystemName = "S", UserName = "U", ServerLocation = "L", DarkThemeOn = true, SoundAlarmWarningOn = true, SelectedDrawingId = 12 };
            using (var writer = new StreamWriter(path))
                serializer.Serialize(writer, new RControlSettingsList { Items = new List<RControlSetting> { setting, new RControlSetting { UserName = "V" } } });

            RControlSettingsList read;
            using (var reader = new StreamReader(path))
                read = (RControlSettingsList)serializer.Deserialize(reader);

            Assert.Equal(new[] { "U", "V" }, read.Items.Select(s => s.UserName));
            var first = read.Items[0];
            // LightAlarmWarningOn was never set and reads back as false.
            Assert.Equal(("g", "S", "L", true, false, true, 12), (first.Guid, first.SystemName, first.ServerLocation, first.DarkThemeOn, first.LightAlarmWarningOn, first.SoundAlarmWarningOn, first.SelectedDrawingId));
            // Removing the selectedDrawingId element stands for a setting saved without a start
            // drawing; reading it then gives -1.
            var withoutStartDrawing = File.ReadAllText(path).Replace("<selectedDrawingId>12</selectedDrawingId>", "");
            using (var reader = new StringReader(withoutStartDrawing))
                Assert.Equal(-1, ((RControlSettingsList)serializer.Deserialize(reader)).Items[0].SelectedDrawingId);
        }

        private static StatusItem Section(int id, bool connected)
        {
            var item = new DrawingAlarmSectionModel { Id = id, Name = "Section " + id, AlarmSection = new AlarmSectionModel { UnitId = id, Name = "Section " + id } };
            return new StatusItem(new AlarmSectionStatus(item, null, null) { IsConnected = connected }, item.AlarmSection, null);
        }

        private static StatusItem Area(int id)
        {
            var item = new DrawingAlarmAreaModel { Id = id, AlarmArea = new AlarmAreaModel { Id = id, Name = "Area " + id } };
            return new StatusItem(new AlarmAreaStatus(item, null, null), item.AlarmArea, null);
        }

        [Fact]
        public void The_system_list_shows_one_page_of_the_filtered_objects_and_says_whether_pages_come_before_and_after()
        {
            // Sections 1, 3, 4, 6 and 7 (3 and 6 disconnected) and areas 2 and 5, in list order.
            var items = new ObservableCollection<StatusItem> { Section(1, true), Area(2), Section(3, false), Section(4, true), Area(5), Section(6, false), Section(7, true) };
            var current = new ObservableCollection<StatusItem>();
            var view = new Mock<ICollectionView>();
            var system = Create<SystemViewModel>(("_items", items), ("_currentItems", current), ("_systemCollecionView", view.Object),
                ("_filterString", "AllFilter"), ("_lastSearchString", ""));

            // Setting PageSize refreshes the view and fills current with the first page; pages are
            // counted from 0.
            system.PageSize = 3;
            Assert.Equal(new[] { 1, 2, 3 }, current.Select(i => i.Status.DrawingItem.Id));
            Assert.Equal((true, false), (system.HasMoreElements, system.HasLessElements));
            view.Verify(v => v.Refresh());

            // Page 2 of size 3 starts at the seventh item, so only 7 is left, with pages before it
            // and none after.
            system.CurrentPage = 2;
            system.UpdatePage(system.FilterString, 2);
            Assert.Equal(new[] { 7 }, current.Select(i => i.Status.DrawingItem.Id));
            Assert.Equal((false, true), (system.HasMoreElements, system.HasLessElements));

            system.FilterString = "SectionFilterButton";
            system.CurrentPage = 1;
            system.UpdatePage(system.FilterString, 1);
            // Five sections in pages of 3: page 1 holds the fourth and fifth, which are 6 and 7.
            Assert.Equal(new[] { 6, 7 }, current.Select(i => i.Status.DrawingItem.Id));
            // GetNrOfPages gives the index of the last page, not the count: 5 sections in pages of
            // 3 make pages 0 and 1, so 1.
            Assert.Equal(1, system.GetNrOfPages());

            system.FilterString = "DisconnectedAlarmSectionFilterButton";
            system.CurrentPage = 0;
            system.UpdatePage(system.FilterString, 0);
            // Only 3 and 6 are disconnected sections, which fit on page 0 with no further page.
            Assert.Equal(new[] { 3, 6 }, current.Select(i => i.Status.DrawingItem.Id));
            Assert.False(system.HasMoreElements);

            // A filter with exactly one page of objects has no further page.
            system.FilterString = "AlarmAreaFilterButton";
            // Two areas in pages of 2 fill page 0 exactly, so the last page index is 0 and neither
            // a later nor an earlier page exists.
            system.PageSize = 2;
            Assert.Equal(0, system.GetNrOfPages());
            Assert.Equal((false, false), (system.HasMoreElements, system.HasLessElements));
        }

        [Fact]
        public void An_alarm_pushed_through_the_proxy_in_a_must_reset_state_is_one_to_sign_in_the_alarm_list_with_a_password_for_the_password_states()
        {
            // Each alarm's id is its index in this array, so the results ordered by id line up
            // with it.
            var states = new[] { AlarmState.RA_ALARM_OFF_MUSTRESET, AlarmState.RA_ALARM_ON_MUSTRESET, AlarmState.RA_ALARM_ON_MUSTRESET_PASSWORD,
                AlarmState.RA_ALARM_OFF_MUSTRESET_PASSWORD, AlarmState.RA_ALARM_ON, AlarmState.RA_ALARM_ON_RESETED };
            using (var service = new TestService((operation, request) =>
            {
                switch (operation)
                {
                    case "GetToken": return new TokenResponse { AccessToken = "t" };
                    case "Logon": return new LogonResponse();
                    case "SubscribeToEvents":
                        for (var id = 0; id < states.Length; id++)
                            TestService.Callback.AlarmRaised(1, 0x1000, DateTime.Now, "Alarm", 0, (int)states[id], 7, id, 0, 0, 0, "0", "");
                        return new DefaultResponse();
                    default: return new DefaultResponse();
                }
            }))
            {
                var logger = new Mock<ILogger>().Object;
                var proxyFactory = new ProxyFactory(logger);
                var provider = new Provider(new DaldaLia.M5.RcardService.Proxy.Proxy(logger, proxyFactory), logger, proxyFactory, new ProxyDtoMapper());
                // R-Control's DataManager hands each pushed alarm to the AlarmManager, which lists it as an AlarmViewModel;
                // both need the main view model, which does not load under Mono (WPF fields), so the rows are made here.
                var rows = new BlockingCollection<AlarmViewModel>();
                // The event runs on the callback thread; the blocking collection hands each row
                // over to the test thread.
                provider.AlarmAdded += (sender, alarm) => rows.Add(Create<AlarmViewModel>(("_alarm", alarm)));
                provider.Connect(service.Address, null);
                provider.Logon(new RcardSystemModel(), 1, "operator", "secret");

                var received = new List<AlarmViewModel>();
                // Stops after six rows, or when none arrives within 20 seconds, so a missing push
                // fails the assertion instead of hanging. The rows are then ordered by id, so
                // arrival order does not matter.
                while (received.Count < states.Length && rows.TryTake(out var row, TimeSpan.FromSeconds(20)))
                    received.Add(row);
                // The rows to sign blink; the signing dialog asks for a password when one of its alarms needs it.
                Assert.Equal(new[] { (0, true, false), (1, true, false), (2, true, true), (3, true, true), (4, false, false), (5, false, false) },
                    received.Select(r => (r.Alarm.Id, r.NeedsSigning, r.Alarm.NeedPassword)).OrderBy(r => r.Id));
            }
        }

        [Fact]
        public void A_section_in_the_system_list_shows_its_kind_its_drawing_and_its_alarm_state()
        {
            // Its name goes through a WPF converter and its location, the domain, through the main view model's tables:
            // neither loads under Mono.
            var section = new DrawingAlarmSectionModel { Id = 1, Name = "Hall", AlarmSection = new AlarmSectionModel { UnitId = 0x1001, Name = "Hall" } };
            // No language files are loaded, so each text comes back as its id.
            var status = new AlarmSectionStatus(section, new DrawingModel { Name = "Ground floor" }, new LanguageService(new Mock<ILogger>().Object))
            {
                CurrentAlarmState = AlarmState.RA_ALARM_ON_MUSTRESET
            };
            var item = new StatusItem(status, section.AlarmSection, null);

            // Without language files a text is its id.
            Assert.Equal(("62095", "Ground floor", "AlarmOnMustReset"), (item.Type, item.Drawing, item.State));
            // Without a drawing, the Drawing column is an empty string.
            Assert.Equal("", new StatusItem(new AlarmSectionStatus(section, null, null), section.AlarmSection, null).Drawing);
        }

        [Fact]
        public void A_sections_status_event_gives_its_omit_mode_before_its_alarm_and_arming_state()
        {
            // GetAlarmSectionState is reached through Call on a DataManager that has no fields
            // set.
            var dataManager = Create<DataManager>();
            AlarmSectionState State(int omit, bool alarm = false, bool signed = false, bool alarmNormal = false, int warn = 0, int armError = 0, bool armed = false)
                => (AlarmSectionState)Call(dataManager, "GetAlarmSectionState", omit, alarm, signed, alarmNormal, warn, armError, armed);

            // Omit modes 1 to 4 win even over an alarm, and 5 gives Undetermined. With omit 0, an
            // alarm gives Alarm, or AlarmSigned when it is signed. Without an alarm, alarmNormal
            // wins over a warning and a warning over an arming error. An arming error while armed
            // gives DoorOpen, and armed alone gives Armed.
            Assert.Equal(AlarmSectionState.Omitted, State(1, alarm: true));
            Assert.Equal(AlarmSectionState.OmittedSmal, State(2));
            Assert.Equal(AlarmSectionState.OmittedPermanent, State(3));
            Assert.Equal(AlarmSectionState.OmittedTill, State(4));
            Assert.Equal(AlarmSectionState.Undetermined, State(5));
            Assert.Equal(AlarmSectionState.Alarm, State(0, alarm: true, armed: true));
            Assert.Equal(AlarmSectionState.AlarmSigned, State(0, alarm: true, signed: true));
            Assert.Equal(AlarmSectionState.AlarmNormal, State(0, alarmNormal: true, warn: 1));
            Assert.Equal(AlarmSectionState.Warning, State(0, warn: 1, armError: 3));
            Assert.Equal(AlarmSectionState.DoorOpen, State(0, armError: 3, armed: true));
            Assert.Equal(AlarmSectionState.Armed, State(0, armed: true));
            // With nothing set, the section is Disarmed.
            Assert.Equal(AlarmSectionState.Disarmed, State(0));
            // The omit modes are the section states of M5ServerTypes that the drawing items colour by.
            Assert.Equal(AlarmSectionState.SECTIONSTATE_OMITED_INFINITE, State(3));
            Assert.Equal(AlarmSectionState.SECTIONSTATE_ALARM_SIGNED, State(0, alarm: true, signed: true));
        }

        [Fact]
        public void An_alarms_text_parameter_gives_its_fields_after_a_leading_separator_and_none_out_of_range()
        {
            var alarmManager = Create<AlarmManager>();
            string Field(int pos, string text) => (string)Call(alarmManager, "GetTextParam", pos, text);

            // The leading separator is skipped, so position 5 is the sixth field after it: a, b,
            // c, d, e, 7.
            Assert.Equal("7", Field(5, "¤a¤b¤c¤d¤e¤7"));
            Assert.Equal("a", Field(0, "a¤b"));
            // A position past the last field and a null text both give an empty string.
            Assert.Equal("", Field(9, "a¤b"));
            Assert.Equal("", Field(5, null));
        }
    }
}
