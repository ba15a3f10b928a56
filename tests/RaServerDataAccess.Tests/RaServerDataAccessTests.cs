/*
 * Tests the data access layer directly against the RaServer data loaded from the XML file that
 * RASERVER_DATA names. It covers logon and permissions, signals and events, stored-procedure reads
 * and writes through Repository, and the objects for units, alarms, attendance, video and
 * drawings. It also covers control and offline commands through Rcard5000 and the admin bin. Each
 * test logs on through LogOn, builds what it needs over one Repository, and checks the objects
 * read back or the command strings the server recorded in Commands. Rows and commands stay in
 * shared memory between tests, so tests write rows of their own and search for their commands with
 * Contains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess;
using DaldaLia.M5.RaServerDataAccess.DataAccessExceptions;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.DbHelpers;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;
using DaldaLia.M5.RaServerDataAccess.Storage;
using M5ServerTypes;
using Moq;
using RACLILib;
using SystemResources;
using Xunit;
using Rcard5000 = DaldaLia.M5.RaServerDataAccess.Rcard5000.Rcard5000;
using Unit = DaldaLia.M5.BusinessObjects.Unit;

namespace RaServerDataAccess.Tests
{
    /// <summary>
    /// The data access on the RaServer stand-in, whose data file (RaServerData.xml) RASERVER_DATA names. The tests
    /// share the stand-in's memory, so each writes rows of its own.
    /// </summary>
    public class RaServerDataAccessTests
    {
        /// <summary>
        /// One logger for all tests, which the repository's helper and mapper also receive.
        /// </summary>
        private static readonly ILogger Log = new Log4NetLogger();
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own Repository.
        /// </summary>
        private readonly Repository _repository = new Repository(Log, new DbHelper(Log), new DbObjectMapper(Log));

        /// <summary>
        /// Names the data file before any test logs on.
        /// </summary>
        static RaServerDataAccessTests()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(RaServerDataAccessTests).Assembly.CodeBase).LocalPath);
            Environment.SetEnvironmentVariable("RASERVER_DATA", Path.Combine(folder, "RaServerData.xml"));
        }

        /// <summary>
        /// Logs on to Demo for RControl with the operator account unless other credentials are
        /// given; the tests use the returned DAO's RaSystemConnection.
        /// </summary>
        private static RcardSystemDao LogOn(string user = "operator", string password = "secret")
        {
            var dao = new RcardSystemDao(Log, new LanguageService(Log));
            dao.Logon(new RcardSystem { SystemName = "Demo" }, user, password, M5ApplicationId.M5Application.RControl, true);
            return dao;
        }

        /// <summary>
        /// The commands the server received, as "system: name arguments" strings; the list is
        /// shared by all tests.
        /// </summary>
        private static List<string> Commands => RaServerData.Current.Commands;

        [Fact]
        public void SessionListsSystemsLogsOnChecksDualLoginAndPermissions()
        {
            var dao = new RcardSystemDao(Log, new LanguageService(Log));
            Assert.Equal(new[] { "Demo", "Branch" }, dao.GetRcardSystems().Select(s => s.SystemName));
            // A wrong password throws, and the DAO is left with no operator, which GetOperatorId
            // reports as -1.
            Assert.Throws<ApplicationException>(() => dao.Logon(new RcardSystem { SystemName = "Demo" }, "operator", "wrong", M5ApplicationId.M5Application.RControl, false));
            Assert.Equal(-1, dao.GetOperatorId());

            // The logon that takes one string picks a system by that identifier; here it selects
            // Branch.
            dao.Logon("0B7A5C4E-2D1F-4E3A-8B6C-9F8E7D6C5B4A");
            Assert.Equal("Branch", dao.GetSystemName());
            dao = LogOn();
            IRaSystemConnection connection = dao.RaSystemConnection;
            // Operator 7 may see events and alarms, but may neither use RControl nor see users.
            Assert.Equal(new object[] { "Demo", "operator", 7, true, true, false, false },
                new object[] { dao.GetSystemName(), connection.UserName, dao.GetOperatorId(), connection.CanSeeEvents, connection.CanSeeAlarms, connection.CanUseRControl, connection.CanSeeUsers });
            Assert.Equal(new byte[] { 1, 2 }, connection.MySecurityGroups.Take(2));
            Assert.Equal("Data Source=demo;Initial Catalog=Ra;", ((RaSystemConnection)connection).GetDbConnectionString());
            // The server time must lie within five seconds of the local clock.
            Assert.True(Math.Abs((dao.GetSystemTime() - DateTime.Now).TotalSeconds) < 5);

            // The second login succeeds with guard's own password and throws with a different one.
            dao.DoubleLogin("guard", "night");
            Assert.Throws<ApplicationException>(() => dao.DoubleLogin("guard", "day"));

            SecurityPermission stateWindows = dao.GetSecurityPermission(ApplicationFeature.Statewindows);
            // State windows may only be read.
            Assert.Equal(new[] { true, false, false, false }, new[] { stateWindows.CanRead, stateWindows.CanCreate, stateWindows.CanUpdate, stateWindows.CanDelete });
            Assert.Equal(RaTable.DRAWING, dao.GetSecurityPermission(ApplicationFeature.Drawing).Table);
            Assert.True(dao.GetSecurityPermission(ApplicationFeature.Unit).CanDelete);

            // The connection check is true while logged on and false after Logoff.
            Assert.True(dao.CheckRaConnection());
            Assert.True(dao.Logoff());
            Assert.False(dao.CheckRaConnection());
        }

        [Fact]
        public void SignalsDatabaseChangesAndProgress()
        {
            RcardSystemDao dao = LogOn();
            var work = new List<WorkInfoEventArgs>();
            dao.ServerWorkInfoEvents += (s, e) => work.Add(e);

            // Update is written as 0, and the changes as key=value pairs, each ending in ¤, giving
            // "Name=Hall¤FkParent=1¤".
            dao.RaSystemConnection.SignalDbChanges(new M5DbMessage { SystemName = "Demo", OperatorPrimaryKey = 7, TableNr = 70, PostPrimaryKey = 3, Event = M5DbMessage.EventType.Update, Changes = new Dictionary<string, object> { { "Name", "Hall" }, { "FkParent", 1 } } });
            // Inserted is written as 2; with no changes, the command ends in a space.
            dao.RaSystemConnection.SignalDbChanges(new M5DbMessage { SystemName = "Demo", OperatorPrimaryKey = 7, TableNr = 70, PostPrimaryKey = 4, Event = M5DbMessage.EventType.Inserted });
            // Progress reports 1 and 10 of 10 reach the event with that value as Param1, the
            // report of 2 does not, and each arrives as WorkProgress.
            dao.RaSystemConnection.OnServerProgressInfo(5, 1, 10);
            dao.RaSystemConnection.OnServerProgressInfo(5, 2, 10);
            dao.RaSystemConnection.OnServerProgressInfo(5, 10, 10);

            Assert.Contains("Demo: SignalDbChanges Demo 7 70 3 0 Name=Hall¤FkParent=1¤", Commands);
            Assert.Contains("Demo: SignalDbChanges Demo 7 70 4 2 ", Commands);
            Assert.Equal(new[] { 1, 10 }, work.Select(w => w.Param1));
            Assert.All(work, w => Assert.Equal((int)M5DbMessage.EventType.WorkProgress, w.WorkType));
        }

        [Fact]
        public void AsynchronousWorkResultsAndTimeReachSubscribersOnly()
        {
            RcardSystemDao dao = LogOn();
            var rcard5000 = new Rcard5000(Log, _repository);
            var results = new List<int>();
            var ticks = new List<DateTime>();
            dao.ServerAscWorkResultEvents += (s, e) => results.Add(e.Id);
            dao.SystemTimeTick += (s, e) => ticks.Add(e.SystemTime);

            // Result 11 comes before subscribing and 13 after unsubscribing, so only 12 is
            // delivered.
            rcard5000.SynchronizationDone(dao.RaSystemConnection, 11);
            dao.SubscribeToAsynWorkEvents();
            rcard5000.SynchronizationDone(dao.RaSystemConnection, 12);
            // Gives the result event and the system time tick time to arrive.
            Thread.Sleep(1500);
            dao.UnsubscribeToAsynWorkEvents();
            rcard5000.SynchronizationDone(dao.RaSystemConnection, 13);

            Assert.Equal(new[] { 12 }, results);
            Assert.NotEmpty(ticks);
            // SynchronizationDone sends PublishDrawingsToSystem with its number whether or not
            // anyone is subscribed.
            Assert.Contains("Demo: PublishDrawingsToSystem 13", Commands);
        }

        [Fact]
        public void StoredProceduresReadCreateUpdateAndDeleteRows()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var area = new AttendanceAreaBase { Name = "Canteen", FkConNr = 1, RaSystem = 1, Options = "" };

            // After creation, the object carries its new primary key and a RaStamp starting with
            // "/".
            _repository.CreateObject(connection, "SP_64_Get_All_Order_Name", area);
            Assert.True(area.PkAttendanceArea > 1);
            Assert.StartsWith("/", area.RaStamp);
            string created = area.RaStamp;

            area.Name = "Kitchen";
            // The pause makes the stamp written by the update differ from the one written at
            // creation.
            Thread.Sleep(1000);
            // UpdateObject replaces area.RaStamp with the new stamp.
            _repository.UpdateObject(connection, "SP_64_Get_By_Index", area, area.PkAttendanceArea);
            Assert.NotEqual(created, area.RaStamp);
            Assert.Equal("Kitchen", _repository.ReadObjectsById<AttendanceAreaBase>(connection, "SP_64_Get_By_Index", area.PkAttendanceArea).Single().Name);

            // Putting back the stamp from before the update makes the next update fail the
            // concurrency check.
            area.RaStamp = created;
            Assert.Throws<DataAccessConcurrencyException>(() => _repository.UpdateObject(connection, "SP_64_Get_By_Index", area, area.PkAttendanceArea));

            // The deleted row can no longer be read, while row 1 is still listed.
            Assert.True(_repository.DeleteObjectById(connection, "SP_64_Get_By_Index", area.PkAttendanceArea));
            Assert.Empty(_repository.ReadObjectsById<AttendanceAreaBase>(connection, "SP_64_Get_By_Index", area.PkAttendanceArea));
            Assert.Contains(_repository.ReadObjects<AttendanceAreaBase>(connection, "SP_64_Get_All_Order_Name"), a => a.PkAttendanceArea == 1);
        }

        [Fact]
        public void UnitDomainAndConnectionObjectsAreRead()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var unitWorker = new UnitWorker(_repository);

            Unit door = new UnitDao(unitWorker).GetUnitById(connection, 4098);
            // Address holds the low 12 bits of the unit id: 4098 is 0x1002, so 4098 & 0xFFF is 2.
            Assert.Equal(new object[] { "Door 1", 4, 2, 4098 & 0xFFF, SystemResources.Unit.UnitType.CustomUnit }, new object[] { door.Name, door.NumberOfInputs, door.NumberOfOutputs, door.Address, door.Type });
            Assert.Equal("Entrance reader", new TerminalBusUnitDao(Log, unitWorker).Read(connection, 4097).Single().Name);
            Assert.Equal("1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16", new DomainDao(_repository).GetDomainKeyById(connection, 1));
            Assert.Equal(new[] { "Head office", "Branch" }, new DomainDao(_repository).GetDomains(connection).Select(d => d.Name));
            Assert.Equal("Main building", new CentralUnitConnectionDao(_repository).ReadCentralUnitConnections(connection, 1).Single().Name);
            // Offline unit 9 has address 12 and belongs to domain 1.
            OfflineUnit offlineUnit = new OfflineUnitDao(_repository).GetUnitById(connection, 9);
            Assert.Equal(new object[] { "Lock 9", 12, 1 }, new object[] { offlineUnit.Name, offlineUnit.Address, offlineUnit.DomainId });

            Assert.Equal("Basement", new CentralUnitDao(Log, unitWorker).ReadById(connection, 4097).Position);
        }

        [Fact]
        public void AlarmAttendanceAndVideoObjectsAreReadAndWritten()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;

            var alarmAreas = new AlarmAreaDao(Log, _repository);
            Assert.Equal("Shop floor", alarmAreas.ReadById(connection, 1).Name2);
            // In domain 1, only "Store" is not part of an alarm system.
            Assert.Equal(new[] { "Store" }, alarmAreas.ReadByDomainIdAndNotConnectedToAlarmSystem(connection, 1).Select(a => a.Name));
            // The access level names come joined by ¤, empty slots included.
            Assert.Equal("Guard¤Manager¤¤¤¤¤¤", new AlarmSystemDao(Log, _repository).ReadAccessLevelNamesById(connection, 1));
            Assert.Equal(103, new AlarmRefDao(_repository).ReadById(connection, 1).AlarmAddress);

            var attendanceAreas = new AttendanceAreaDao(_repository);
            AttendanceArea office = attendanceAreas.ReadById(connection, 1);
            office.Name = "Head office";
            // The renamed attendance area is written back and read again.
            attendanceAreas.Update(connection, office);
            Assert.Equal("Head office", attendanceAreas.ReadById(connection, 1).Name);

            var video = new VideoSystemDao(_repository);
            var recorder = video.GetVideoSystem(connection, 1);
            Assert.Equal(new object[] { "Recorder", "192.0.2.10", 8080 }, new object[] { recorder.Name, recorder.IpAddress, recorder.PortNumber });
            // The cameras are read for the recorder object just read.
            Assert.Equal(new[] { "CAM-2" }, video.GetCameras(connection, recorder).Select(c => c.CameraId));
        }

        [Fact]
        public void DrawingsAndTheirItemsAreCreatedReadUpdatedAndDeleted()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var drawings = new DrawingDao(new DrawingWorker(Log, _repository));
            var doors = new DrawingDoorDao(new DrawingDoorWorker(_repository));

            // Create returns the drawing with its new id, which the door row refers to.
            Drawing drawing = drawings.Create(connection, new Drawing { Name = "Ground floor", BackgroundImage = new byte[] { 1, 2 }, ZoomLevel = 150, ShowInRcontrol = true });
            // A door with every property set; the read back checks its location, block setting,
            // icon size and position flag.
            doors.Create(connection, new DrawingDoor
            {
                DrawingId = drawing.Id, Unit = new Unit(4098) { Name = "Door 1" }, Description = "Main entrance", LocationOnDrawing = new System.Drawing.Point(10, 20),
                AllowBlockDoor = new BoolWithTimeSpanProperty(true, 30, false, 2), AllowDoorOpenType1 = new BoolWithAccessLevelProperty(true, 1),
                AllowDoorOpenType2 = new BoolWithAccessLevelProperty(false, 0), AllowLockDoorAsCode = new BoolWithAccessLevelProperty(false, 0),
                AllowSetCardAndPinOnDoor = new BoolWithTimeSpanProperty(false, 5, false, 0), AllowSetCardOnlyOnDoor = new BoolWithTimeSpanProperty(false, 5, false, 0),
                AllowSetPinOnlyOnDoor = new BoolWithTimeSpanProperty(false, 5, false, 0), AllowUnlockDoor = new BoolWithTimeSpanProperty(false, 5, false, 0),
                AllowUnlockDoorAsTimeCode = new BoolWithTimeSpanProperty(false, 5, false, 0), OpenedIcon = new DrawingItemIconProperty(1), ClosedIcon = new DrawingItemIconProperty(1),
                IconSize = new DrawingItemIconSizeProperty(80), ShowNameOnDrawing = new BoolProperty(true), ShowPosOnDrawing = new BoolProperty(false)
            });

            Drawing read = drawings.ReadById(connection, drawing.Id);
            Assert.Equal(new object[] { "Ground floor", 150, true }, new object[] { read.Name, read.ZoomLevel, read.ShowInRcontrol });
            DrawingDoor door = doors.ReadByDrawingId(connection, drawing.Id).Single();
            // BoolWithTimeSpanProperty(true, 30, false, 2) reads back as activated, with time span
            // 30 and access level 2.
            Assert.Equal(new object[] { 4098, 10, 20, true, 30, 2, 80, false }, new object[] { door.Unit.Id, door.LocationOnDrawing.X, door.LocationOnDrawing.Y, door.AllowBlockDoor.IsActivated, door.AllowBlockDoor.TimeSpan, door.AllowBlockDoor.AccessLevel, door.IconSize.IconSizeInPercent, door.ShowPosOnDrawing.IsActivated });
            Assert.Equal("Main entrance", door.Description);
            var icons = new DrawingItemIconDao(new DrawingItemIconWorker(_repository));
            // Icon 1 keeps its image bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, icons.ReadById(connection, 1).ItemIcon);
            // A built-in icon named by a text id is read by its id under that text, as in the list, and keeps its description.
            DrawingItemIcon builtIn = icons.ReadById(connection, 2);
            Assert.Equal(new[] { connection.LanguageService.GetText(62095), "Built in" }, new[] { builtIn.Name, builtIn.Description });
            Assert.Equal(builtIn.Name, icons.Read(connection).Single(icon => icon.Id == 2).Name);

            read.Name = "Ground floor, west";
            Thread.Sleep(1000);
            // Updating read stores a new stamp, so drawing, which still holds the stamp from
            // creation, is refused.
            drawings.Update(connection, read);
            Assert.Throws<DataAccessConcurrencyException>(() => drawings.Update(connection, drawing));
            // The door rows are deleted before the drawing itself.
            Assert.True(doors.DeleteByDrawingId(connection, drawing.Id));
            Assert.True(drawings.Delete(connection, drawing.Id));
            Assert.Empty(doors.ReadByDrawingId(connection, drawing.Id));
            Assert.DoesNotContain(drawings.Read(connection), d => d.Id == drawing.Id);
        }

        [Fact]
        public void UnitControlCommandsReachTheServer()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var rcard5000 = new Rcard5000(Log, _repository);

            // Unlocking for 30 with a message gives DoorControl with the unit id, the control
            // code, the time and the message.
            rcard5000.ControlUnit(connection, new DoorCommand(4098, Types.DoorControl.DOOR_CONTROL_UNLOCK) { Time = 30, Message = "Delivery" });
            // 0x0203 appears after the zone id 2 as 3 then 2, its low byte then its high byte.
            rcard5000.ControlUnit(connection, new AlarmZoneCommand { Id = 2, CommandNumber = 0x0203 });
            // ExtraParam 1 follows the unit, the input port and the control code in InputControl.
            rcard5000.ControlUnit(connection, new AlarmSectionCommand(4098, 3, Types.AlarmSectionControl.MANOVER_TYPE_INPUT_OMIT) { ExtraParam = 1 });
            // Signing with an id and a text sends ResetAlarmEx with both; the same request for
            // unit 4099 without an id sends nothing with that number.
            rcard5000.ControlUnit(connection, new AlarmSectionCommand(4098, 3, Types.AlarmSectionControl.MANOVER_TYPE_INPUT_EVENT_SIGN) { Id = 55, Password = "pw", SignText = "False alarm" });
            rcard5000.ControlUnit(connection, new AlarmSectionCommand(4099, 3, Types.AlarmSectionControl.MANOVER_TYPE_INPUT_EVENT_SIGN));
            // Each attendance command is its own server call, with LCount or DwTime as its
            // argument; STOP_APB is expected to send no StopAntipassback for area 1.
            rcard5000.ControlUnit(connection, new AttendanceCommand(1, AttendanceCommand.CommandType.ADJUST_COUNTER) { LCount = 12 });
            rcard5000.ControlUnit(connection, new AttendanceCommand(1, AttendanceCommand.CommandType.STOP_COUNTER) { DwTime = 60 });
            rcard5000.ControlUnit(connection, new AttendanceCommand(1, AttendanceCommand.CommandType.STOP_APB));
            rcard5000.ControlUnit(connection, new AttendanceCommand(1, AttendanceCommand.CommandType.RESET));

            Assert.Contains("Demo: DoorControl 4098 130 30 Delivery", Commands);
            Assert.Contains("Demo: AlarmZoneCommand 2 3 2", Commands);
            Assert.Contains("Demo: InputControl 4098 3 7 1 0", Commands);
            Assert.Contains("Demo: ResetAlarmEx 55 False alarm", Commands);
            Assert.DoesNotContain(Commands, c => c.Contains("4099"));
            Assert.Contains("Demo: AttendanceAreaSetCounters 1 12", Commands);
            Assert.Contains("Demo: AttendanceAreaStopCounters 1 60", Commands);
            Assert.DoesNotContain(Commands, c => c.StartsWith("Demo: AttendanceAreaStopAntipassback 1"));
            Assert.Contains("Demo: AttendanceAreaSetZero 1", Commands);
        }

        [Fact]
        public void OfflineUnitDataIsExchanged()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var rcard5000 = new Rcard5000(Log, _repository);
            int warning = -1, result = -1;

            // Update data for unit 9 comes back as the four bytes of 9, warning is set to 0, and
            // syncStamp is kept for the log upload.
            Assert.Equal(BitConverter.GetBytes(9), rcard5000.GetOfflineUpdateData(connection, 9, out string syncStamp, ref warning));
            Assert.Equal(0, warning);
            Assert.Equal(BitConverter.GetBytes(9), rcard5000.GetOfflineDeploymentData(connection, 9));
            // Finishing the commit changes the keys returned by the next call.
            byte[] keys = rcard5000.GetOfflineUnitKeys(connection, 9, ref result);
            rcard5000.FinishOfflineCommit(connection, 9);
            Assert.NotEqual(keys, rcard5000.GetOfflineUnitKeys(connection, 9, ref result));
            // The log upload names the unit, the blob length 3 and the sync stamp.
            rcard5000.SetOfflineLogData(connection, 9, new byte[] { 1, 2, 3 }, syncStamp, "", 1, 2, 3);
            Assert.Contains($"Demo: SyncOfflineUnitEventsBlob 9 3 {syncStamp}", Commands);
            // After Logoff, the connection refuses the upload.
            RcardSystemDao closed = LogOn();
            closed.Logoff();
            Assert.ThrowsAny<Exception>(() => rcard5000.SetOfflineLogData(closed.RaSystemConnection, 9, new byte[] { 1 }, syncStamp, "", 1, 2, 3));
            // Returns random data of the length asked for.
            Assert.Equal(16, rcard5000.GetRandomData(connection, 16).Length);
        }

        [Fact]
        public void ServerInfoAndListsAreRead()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var rcard5000 = new Rcard5000(Log, _repository);

            // Server info is the version, then the permission flags and the auto logout time,
            // separated by ¤.
            Assert.Equal("RaServer 5.2 stand-in¤CanSeeEvents=True¤CanSeeAlarms=True¤CanSeeSystem=False¤CanUseRControl=False¤CanSeeUsers=False¤CanSeeMessages=False¤CanSeeBookings=False¤AutoLogoutTime=15",
                rcard5000.GetServerInfo(connection).ServerInfoString);
            // The second zone has an empty Name2.
            Assert.Equal(new[] { "Shop floor", "" }, rcard5000.GetZones(connection).Select(z => z.Name2));
            Assert.Equal(new[] { "Main building", "Garage" }, rcard5000.GetSystemTreeConnections(connection).Select(c => c.Name));
            // Event windows are read for operator 7.
            Assert.Equal(new[] { "Doors" }, rcard5000.GetAllEventWindows(connection, 7).Select(w => w.EventWindowName));
            Assert.Equal("Call the guard", rcard5000.GetAlarmTexts(connection).Single().ActionMessage);
            Assert.Equal(new[] { 4097, 4098 }, rcard5000.GetAllUnits(connection).Select(u => u.Id));
            // Forcing a refresh sends both RefreshAllStates and GetAllAlarms.
            rcard5000.ForceRefreshAllStates(connection);
            Assert.Contains("Demo: RefreshAllStates", Commands);
            Assert.Contains("Demo: GetAllAlarms", Commands);
        }

        [Fact]
        public void AdminBinFindsBlockedCardsAndActsOnTheBin()
        {
            IRaSystemConnection connection = LogOn().RaSystemConnection;
            var adminBin = new AdminBinDao(Log, _repository);
            // The help lists the -b flag followed by a tab.
            Assert.Contains("-b\t", adminBin.GetHelpString());

            // Searching with -b finds one item, blocked card 101, which the paged read of the bin
            // then lists.
            Assert.Equal(1, adminBin.BatchSearchWithCriteria(connection, new[] { "-b" }, 1, 10, true));
            AdminItem blocked = adminBin.GetAllAdminBinObjectsByPaging(connection, false, 1, 10).Single();
            Assert.Equal(new[] { 101, (int)AdminItemType.Card, (int)AdminItem.Action.Blocked }, new[] { blocked.ref_id, blocked.type, blocked.code });
            // The looping run passes over the card, which no flag given handles, and ends.
            var looping = Task.Run(() => adminBin.BatchProcessExtraArgsByPaging(connection, new[] { "-remallusers" }, false, 1, 10, false));
            // The 30-second wait makes a run that never ends fail the assertion instead of hanging
            // the test.
            Assert.True(looping.Wait(TimeSpan.FromSeconds(30)));
            // No hits, since -remallusers does not handle cards.
            Assert.Equal(0, looping.Result["hits"]);

            // -resallcards handles the blocked card: it is unblocked and leaves the bin.
            Dictionary<string, int> processed = adminBin.BatchProcessExtraArgsByPaging(connection, new[] { "-resallcards" }, false, 1, 10, true);
            Assert.Equal(1, processed["hits"]);
            Assert.Equal(0, _repository.ReadObjectsById<CardsBase>(connection, "SP_2_Get_Card_By_Index", 101).Single().Blocked);
            Assert.Empty(adminBin.GetAllAdminBinObjectsByPaging(connection, false, 1, 10));

            Assert.True(adminBin.SetIgnoredState(connection, 1, false));
            // After SetIgnoredState on item 1, -remallusers makes one hit: user 2 and its cards
            // are removed and the bin is empty again.
            Assert.Equal(1, adminBin.BatchProcessExtraArgsByPaging(connection, new[] { "-remallusers" }, false, 1, 10, true)["hits"]);
            Assert.Empty(_repository.ReadObjectsById<UsersBase>(connection, "SP_16_All_Data_From_User_By_Index", 2));
            Assert.Empty(_repository.ReadObjectsByParams<CardsBase>(connection, "SP_2_Get_Cards_By_User", new List<object> { 2 }));
            Assert.Empty(adminBin.GetAllAdminBinObjectsByPaging(connection, false, 1, 10));

            // An item that the server refuses as in the bin already (its unique key) is skipped, and the items after it
            // are still added.
            var added = new List<int>();
            var server = new Mock<IRepository>();
            // CreateObject for the bin's procedure with id -1 is mocked: it records every ref_id
            // and throws the unique-key COMException for 101.
            server.Setup(r => r.CreateObject(connection, "SP_87_Get_Item_By_Index", It.IsAny<AdminItemBase>(), -1))
                .Callback<IRaSystemConnection, string, AdminItemBase, int>((c, procedure, item, id) => added.Add(item.ref_id))
                .Returns<IRaSystemConnection, string, AdminItemBase, int>((c, procedure, item, id) =>
                    item.ref_id == 101 ? throw new COMException("Violation of UNIQUE KEY constraint") : item);
            // UpdateAdminBin still reports success and tries both items in order.
            Assert.True(new AdminBinDao(Log, server.Object).UpdateAdminBin(connection, new List<AdminItem> { blocked, new AdminItem { ref_id = 102, type = (int)AdminItemType.Card } }));
            Assert.Equal(new[] { 101, 102 }, added);
        }
    }
}
