/*
 * A single service host is opened once for the whole class through a static initializer, and every
 * test instance builds its own Provider and proxy and connects to that host's first endpoint. Most
 * tests log on through the provider and then call either provider methods or the raw service with
 * requests stamped by the proxy. Results are checked against the contents of RaServerData.xml and
 * against the command strings recorded on RaServerData.Current. Dispose disconnects the proxy
 * after each test. The helpers Expand, Name and Values reduce tree nodes and drawings to values
 * the assertions can compare.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.Desktop.ViewModels;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.RcardService.Service;
using M5ServerTypes;
using RACLILib;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;
using Xunit;

namespace RcardService.Tests
{
    /// <summary>
    /// The service as its host and container build it, on 127.0.0.1 (port and certificate from App.config), reached
    /// through the proxy, on the RaServer stand-in (RaServerData.xml, the loopback example's data). Each test logs
    /// on to a fresh copy of the data.
    /// </summary>
    public partial class RcardServiceTests : IDisposable
    {
        /// <summary>
        /// The directory of the test assembly, taken from CodeBase and turned into a local path;
        /// RaServerData.xml is copied from here.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(RcardServiceTests).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// Static field initializers run in textual order, so Host must stay after Folder and
        /// before Address, which reads its endpoints; the host is opened once and shared by every
        /// test.
        /// </summary>
        private static readonly RcardServiceHost Host = Open();
        /// <summary>
        /// The URI of the host's first endpoint, used both by the provider's Connect and as the
        /// console's argument.
        /// </summary>
        private static readonly string Address = Host.Description.Endpoints[0].Address.Uri.ToString();
        /// <summary>
        /// Each test instance gets its own provider, so its session and event subscriptions don't
        /// carry over to other tests.
        /// </summary>
        private readonly Provider _provider = new Provider(new Proxy(new OutputWindowLogger(), new ProxyFactory(new OutputWindowLogger())),
            new OutputWindowLogger(), new ProxyFactory(new OutputWindowLogger()), new ProxyDtoMapper());

        public RcardServiceTests()
        {
            // A new GUID file name gives every test its own copy, so changes one test makes to the
            // data are not seen by the next.
            string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.Copy(Path.Combine(Folder, "RaServerData.xml"), data);
            // The variable is process-wide, so the in-process host sees it too; it is set before
            // Connect so the connection is made only once the fresh copy is named.
            Environment.SetEnvironmentVariable("RASERVER_DATA", data);
            _provider.Connect(Address, null);
        }

        /// <summary>
        /// Opens the host for the loopback address before Address reads its endpoint.
        /// </summary>
        private static RcardServiceHost Open()
        {
            var host = new RcardServiceHostFactory().CreateRcardServiceHost("127.0.0.1");
            host.Open();
            return host;
        }

        /// <summary>
        /// Only disconnects the proxy; tests that log on are not logged off here.
        /// </summary>
        public void Dispose()
        {
            _provider.Proxy.Disconnect();
        }

        /// <summary>
        /// Raw calls through the proxy's channel return the response with its Message and
        /// MessageResponse, which the tests compare, whereas provider calls such as Logon raise an
        /// exception on failure.
        /// </summary>
        private IRcardService Service => _provider.Proxy.Instance;

        /// <summary>
        /// PrepareRequest fills in the proxy's stamp; the tests overwrite AccessToken after
        /// stamping to show that the token travels in it.
        /// </summary>
        private T Stamped<T>(T request) where T : RequestBase => _provider.Proxy.PrepareRequest(request);

        /// <summary>
        /// The credentials the data accepts for system "Demo"; the same user with password "wrong"
        /// is refused below.
        /// </summary>
        private void LogOn() => _provider.Logon(new RcardSystemModel { SystemName = "Demo" }, 0, "operator", "secret");

        /// <summary>
        /// Exposes the data object whose Commands list the tests search for the exact strings the
        /// service sent to the server.
        /// </summary>
        private static RaServerData StandIn => RaServerData.Current;

        [Fact]
        public void ASessionNeedsItsTokenAndALogonAndEndsWithTheLogoff()
        {
            // An unstamped TokenRequest is refused, and its message is matched verbatim, spelling
            // included.
            Assert.Equal("According to the ApplicationId this is an unknown, and therefor unauthorized, client",
                Service.GetToken(new TokenRequest()).Message);
            Assert.Equal(typeof(ResponseBase).Assembly.GetName().Version, _provider.GetServiceVersion());
            // Listing the systems needs only a stamped request, not a logon.
            Assert.Equal(new[] { "Demo", "Branch" }, Service.GetRcardSystems(Stamped(new DefaultRequest())).RCardSystems.Select(s => s.SystemName));

            // With a replaced token the token check fails first; a genuine token without a logon
            // gets the logon message instead, which shows the order of the two checks.
            var foreign = Stamped(new DefaultRequest());
            foreign.AccessToken = "another session's";
            Assert.Equal("Invalid or expired OperatorAccessToken. Call GetToken()", Service.GetSystemTime(foreign).Message);
            Assert.Equal("Please login and provide user credentials before accessing these methods.", Service.GetSystemTime(Stamped(new DefaultRequest())).Message);
            Assert.Equal("Invalid or expired UserAccessToken. Call LogonUserEx()", Service.GetUserToken(Stamped(new TokenRequest())).Message);
            Assert.Equal("LogonUserEx is only for M5UserAPI calls", Service.LogonUserEx(Stamped(new LogonRequest())).Message);
            // Logoff reports success even when no user is logged on.
            Assert.Equal(MessageResponseType.Success, Service.LogoffUser(Stamped(new LogoffRequest())).MessageResponse);
            // The provider turns the error response into an ApplicationException that carries the
            // service's message.
            Assert.Equal("Invalid user name or password", Assert.Throws<ApplicationException>(() =>
                _provider.Logon(new RcardSystemModel { SystemName = "Demo" }, 0, "operator", "wrong")).Message);

            LogOn();
            Assert.Equal(new[] { "Demo", "operator" }, new[] { _provider.ConnectionDetails.RcardSystemName, _provider.ConnectionDetails.UserName });
            // The server's time must be within one minute of the local clock.
            Assert.True(Math.Abs((_provider.GetSystemTime() - DateTime.Now).TotalMinutes) < 1);
            Assert.Equal(MessageResponseType.Success, Service.Ping(Stamped(new DefaultRequest())).MessageResponse);

            _provider.Logoff();
            // After Logoff the same kind of stamped call is answered with Error.
            Assert.Equal(MessageResponseType.Error, Service.GetSystemTime(Stamped(new DefaultRequest())).MessageResponse);
        }

        /// <summary>
        /// A web user's logon caches the operator connection it makes; a later one in the same session to a system that no
        /// cached connection holds makes its own, and the first entry keeps its connection.
        /// </summary>
        [Fact]
        public void AWebLogonToAnotherSystemLeavesTheFirstCachedConnectionAsItWas()
        {
            // Builds a web logon: the request is stamped and then given the web API application id
            // and a null token.
            string WebLogon(string system, string user, string password)
            {
                var request = Stamped(new LogonRequest { RcardSystem = new RcardSystemTransferObject { SystemName = system }, UserName = user, Password = password });
                request.ApplicationId = M5ApplicationId.M5Application.M5ApiUserRCard;
                request.AccessToken = null;
                return Service.LogonUserEx(request).Message;
            }

            // The web user's own check needs SQL Server, which is not here; the connection is cached before it.
            Assert.Equal("The underlying provider failed on Open.", WebLogon("Demo", "operator", "secret"));
            // The second logon names a different system with different credentials, so no cached
            // connection can serve it.
            Assert.Equal("The underlying provider failed on Open.", WebLogon("Branch", "admin", "admin"));
            // Reads the private static dictionary by reflection; because it is static it is shared
            // by every test in the process.
            var cached = (IDictionary<string, CachedConnection>)typeof(DaldaLia.M5.RcardService.Service.RcardService)
                .GetField("CachedConnections", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Sorting by "system user" makes the check independent of dictionary order; both
            // entries appear, each with its own user, so the first entry was not overwritten.
            Assert.Equal(new[] { "Branch admin", "Demo operator" }, cached.Values.Select(c => c.RcardSystemDao.RaSystemConnection)
                .Select(c => c.SystemName + " " + c.UserName).OrderBy(name => name));
        }

        /// <summary>
        /// The Drawings program's two object trees (SystemTreeModule) on the real provider, expanded as a user does down to what
        /// is dragged onto a drawing: a central unit's doors and an alarm area's sections. The roots are made as the
        /// trees' view models make them, one per domain (those view models need WPF for their drag sources).
        /// </summary>
        [Fact]
        public void TheObjectTreesReachTheDoorsOfACentralUnitAndTheSectionsOfAnAlarmArea()
        {
            LogOn();
            var domain = _provider.GetAllDomains().Single();
            // The domain root must be named "Head office" and have exactly one connection child.
            var connection = Expand(new DomainViewModel(_provider, domain, new NoWaitCursor()), "Head office").Single();
            var centrals = Expand(connection, "Main building");
            // The connection node lists the central unit before its two doors.
            Assert.Equal(new[] { "Central", "Door 1", "Door 2" }, centrals.Select(Name));
            Assert.Equal(new[] { "Door 1", "Door 2" }, Expand(centrals[0], "Central").Select(Name));
            // Three units in all: the central and its two doors.
            Assert.Equal(3, _provider.GetAllUnits().Count());

            var alarmDomain = new AlarmDomainViewModel(_provider, domain, new NoWaitCursor(), new LanguageService(new OutputWindowLogger()), new OutputWindowLogger());
            var systems = Expand(alarmDomain, "Head office");
            Assert.Equal(new[] { "Intrusion", "Store" }, systems.Select(Name));
            var areas = Expand(systems[0], "Intrusion");
            // The areas are compared by Id in the order the tree gives them.
            Assert.Equal(new[] { -1, 1, 2 }, areas.Cast<AlarmAreaViewModel>().Select(a => a.Id));
            // The second area, "Shop", shows one section with alarm address 103, the same section
            // the provider returns for unit 4098 and area 1 below.
            Assert.Equal(new[] { 103 }, Expand(areas[1], "Shop").Select(s => ((AlarmSectionModel)s.GetModelObject()).AlarmAddress));
            Assert.Equal(new[] { 103 }, _provider.GetUnitsInputsByAlarmArea(4098, 1).Select(s => s.AlarmAddress));
        }

        /// <summary>
        /// Expands a node that shows an expander, and gives its children.
        /// </summary>
        private static List<TreeViewItemViewModel> Expand(TreeViewItemViewModel node, string name)
        {
            // The name is checked and children must already be present before IsExpanded is set;
            // the returned list is read after expanding, so it holds whatever the expansion left
            // there.
            Assert.Equal(name, Name(node));
            Assert.NotEmpty(node.Children);
            node.IsExpanded = true;
            return node.Children.ToList();
        }

        /// <summary>
        /// The model types differ, so "Name" is read by reflection; a model without such a property
        /// would throw.
        /// </summary>
        private static string Name(TreeViewItemViewModel node) => (string)node.GetModelObject().GetType().GetProperty("Name").GetValue(node.GetModelObject());

        /// <summary>
        /// Does nothing, so the view models can be driven without a user interface.
        /// </summary>
        private class NoWaitCursor : IWaitCursor
        {
            public void Show() { }

            public void ShowConstant() { }
        }

        [Fact]
        public void ADrawingsReferencesAreTheDrawingsLinkingToItAndTheUnitsShowingIt()
        {
            LogOn();
            var drawings = new DrawingProvider(_provider.Proxy, new OutputWindowLogger());
            // The target is created first so that it has an Id the linking drawing's item can
            // refer to.
            var target = new DrawingModel { Name = "Yard", BackgroundImage = new Bitmap(20, 10) };
            drawings.Create(target);
            var linking = new DrawingModel { Name = "Ground floor", BackgroundImage = new Bitmap(40, 30) };
            drawings.Create(linking);
            // The item is only stored once Update saves the linking drawing.
            linking.Items.Add(drawings.CreateDrawingItem(linking, target));
            drawings.Update(linking);
            // Relates the target to unit 4098 as an evacuation plan; this relation should come
            // back as the second reference.
            drawings.SetDrawingToUnitRelation(new DrawingUnitRelationModel { DrawingId = target.Id, UnitId = 4098, IsEvacuationPlan = true });

            var references = _provider.GetReferencingObjects(target, ReferencingObjectTypes.NoSecurity).ToList();
            Assert.Equal(linking.Id, references.OfType<DrawingModel>().Single().Id);
            var relation = references.OfType<DrawingUnitRelationModel>().Single();
            Assert.Equal(new object[] { target.Id, 4098, true }, new object[] { relation.DrawingId, relation.UnitId, relation.IsEvacuationPlan });
        }

        [Fact]
        public void RControlReadsItsListsAndControlsADoor()
        {
            LogOn();
            Assert.Equal(new[] { "Shop", "Store" }, _provider.GetZones().Select(z => z.Name));
            Assert.Equal("Call the guard", _provider.GetAlarmTextRefs().Single().ActionMessage);
            Assert.Equal("Doors", _provider.GetEventWindows().Single().EventWindowName);
            Assert.Equal(new[] { "Office", "Meeting room" }, Service.GetAttendanceAreas(Stamped(new AttendanceAreaRequest { ConnectionId = 1 })).AttendanceAreas.Select(a => a.Name));

            // Opens door 4098; the recorded command is the system name, the unit, the function as
            // a byte, 0 and a trailing space.
            _provider.ControlUnit(new DoorCommand(4098, Types.DoorControl.FUNC_DOOR_OPEN));
            Assert.Contains($"Demo: DoorControl 4098 {(byte)Types.DoorControl.FUNC_DOOR_OPEN} 0 ", StandIn.Commands);
        }

        [Fact]
        public void VideoSystemsListTheirCameras()
        {
            LogOn();
            var recorder = _provider.GetAllVideoSystems().Single();
            Assert.Equal("Recorder", recorder.Name);
            Assert.Equal("Gate camera", _provider.GetCameras(recorder).Single().Name);
        }

        [Fact]
        public void ADrawingIsSavedReadAndPublishedWithTheWorkReportedBack()
        {
            LogOn();
            var drawings = new DrawingProvider(_provider.Proxy, new OutputWindowLogger());
            var drawing = new DrawingModel { Name = "Ground floor", Description = "Hall", BackgroundImage = new Bitmap(40, 30) };
            drawings.Create(drawing);
            Assert.Equal(new object[] { "Ground floor", 40 }, new object[] { drawings.GetDrawing(drawing.Id).Name, drawings.GetDrawing(drawing.Id).Width });
            drawings.SetDrawingToUnitRelation(new DrawingUnitRelationModel { DrawingId = drawing.Id, UnitId = 4097, IsDefaultDrawing = true });
            Assert.True(drawings.GetDrawingUnitRelation(drawing.Id, 4097).IsDefaultDrawing);

            // Set by the work-result handler; the test waits up to 20 seconds for it.
            var done = new ManualResetEventSlim();
            int workId = 0;
            var progress = new List<int>();
            _provider.ServerAscWorkResultEvents += (s, e) => { workId = e.Id; done.Set(); };
            // The drawing list (DrawingModule) moves its progress bar on the publish's work type only.
            _provider.ServerWorkInfoEvents += (s, e) => { if (e.Id == 77 && e.WorkType == (int)ServerWork.ServerWorkEnum.PublishDrawings) progress.Add(e.Param1); };
            // Subscribing happens after both handlers are attached and before publishing, so no
            // event is raised before a handler can see it.
            _provider.SubscribeToAsynWorkEvents();
            // 77 is the work id that must come back in both the progress events and the result.
            drawings.PublishDrawings(77);
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(77, workId);
            Assert.NotEmpty(progress);
        }

        [Fact]
        public void ADrawingWithAnItemOfEachKindKeepsEveryValueThroughSaveAndRead()
        {
            LogOn();
            var drawings = new DrawingProvider(_provider.Proxy, new OutputWindowLogger());
            var linked = new DrawingModel { Name = "Yard", BackgroundImage = new Bitmap(20, 10) };
            drawings.Create(linked);
            var drawing = new DrawingModel { Name = "Ground floor", BackgroundImage = new Bitmap(40, 30) };
            drawings.Create(drawing);
            // One template per item kind; the order matters because the items are read back below
            // by index and cast to their kinds.
            var templates = new BaseModel[]
            {
                _provider.GetUnits(4097).First(), _provider.GetUnitsInputsByAlarmArea(4098, 1).Single(),
                new AlarmAreaModel { Id = 1, Name = "Shop", CentralUnitConnectionId = 1 }, _provider.GetCameras(_provider.GetAllVideoSystems().Single()).Single(),
                new AttendanceAreaModel { Id = 1, Name = "Office", CentralUnitConnectionId = 1 }, linked
            };
            foreach (var template in templates)
                drawing.Items.Add(drawings.CreateDrawingItem(drawing, template));

            // Each item gets several fields set so that the round trip checks edited values and
            // not only the ones the item was created with.
            var door = (DrawingDoorModel)drawing.Items[0];
            door.X = 11;
            door.ShowPosOnDrawing.IsActivated = false;
            door.AllowBlockDoor.AccessLevel = 3;
            door.AllowDoorOpenType1.AccessLevel = 5;
            ((DrawingAlarmSectionModel)drawing.Items[1]).IconDirection.Angle = 45;
            var area = (DrawingAlarmAreaModel)drawing.Items[2];
            area.AreaCorners.Add(new System.Windows.Point(15, 40));
            area.LabelX = 15;
            area.AllowSilenceFireAlarmSirens.IsActivated = true;
            var camera = (DrawingCameraModel)drawing.Items[3];
            camera.CameraDirection.Angle = 90;
            camera.ShowIndexOnDrawing.IsActivated = false;
            var attendance = (DrawingAttendanceAreaModel)drawing.Items[4];
            attendance.LabelY = 25;
            attendance.AllowResetCard.IsActivated = true;
            var link = (DrawingLinkToDrawingModel)drawing.Items[5];
            link.AreaCorners[0] = new System.Windows.Point(5, 5);
            link.ShowNameOnDrawing.IsActivated = false;
            link.AllowAlarmToContinueInLinksToDrawing.IsActivated = true;
            drawings.Update(drawing);

            // The drawing is read back and compared, then the copy that was read is saved again
            // and read again, so a second save must not change any value.
            var read = drawings.GetDrawing(drawing.Id);
            Assert.Equal(Values(drawing), Values(read));
            drawings.Update(read);
            Assert.Equal(Values(drawing), Values(drawings.GetDrawing(drawing.Id)));
        }

        /// <summary>
        /// What each kind of item keeps: its place, the object it shows and its settings, with the angles, corners
        /// and labels of the kinds that have them.
        /// </summary>
        private static IEnumerable<string> Values(DrawingModel drawing)
        {
            // Items are sorted by type name, so the order in which the store returns them does not
            // matter.
            return drawing.Items.OrderBy(item => item.GetType().Name).Select(item =>
            {
                var values = new List<object> { item.GetType().Name, item.X, item.Y };
                // Each property item becomes its public property values joined by "/", leaving out
                // ChangedTimeStamp; an icon value is replaced by its Id.
                values.AddRange(item.AllProperties.Select(p => string.Join("/", p.GetType().GetProperties()
                    .Where(m => m.Name != nameof(PropertyItemModel.ChangedTimeStamp)).Select(m => m.GetValue(p) is DrawingItemIconModel icon ? icon.Id : m.GetValue(p)))));
                // Adds the Id of the object each kind shows, and for area-like kinds their labels
                // and corners.
                switch (item)
                {
                    case DrawingDoorModel door: values.Add(door.Unit.Id); break;
                    case DrawingAlarmSectionModel section: values.Add(section.AlarmSection.AlarmAddress); break;
                    case DrawingCameraModel camera: values.Add(camera.Camera.Id); break;
                    case DrawingAlarmAreaModel area: values.AddRange(new object[] { area.AlarmArea.Id, area.LabelX, area.LabelY, string.Join(" ", area.AreaCorners) }); break;
                    case DrawingAttendanceAreaModel attendance: values.AddRange(new object[] { attendance.AttendanceArea.Id, attendance.LabelX, attendance.LabelY, string.Join(" ", attendance.AreaCorners) }); break;
                    case DrawingLinkToDrawingModel link: values.AddRange(new object[] { link.ReferencedDrawing.Id, link.LabelX, link.LabelY, string.Join(" ", link.AreaCorners) }); break;
                }
                // For example a door becomes "DrawingDoorModel;11;…;<unit id>", one string per
                // item, so Assert.Equal shows which item differs.
                return string.Join(";", values);
            });
        }

        [Fact]
        public void TheServersAlarmsArePushedToTheClient()
        {
            LogOn();
            var pushed = new ManualResetEventSlim();
            RaAlarm alarm = null;
            // The handler is attached before the refresh, so an alarm pushed during the call is
            // still caught.
            _provider.AlarmAdded += (s, a) => { alarm = a; pushed.Set(); };
            Assert.Equal(MessageResponseType.Success, Service.ForceRefreshAllStates(Stamped(new DefaultRequest())).MessageResponse);
            Assert.True(pushed.Wait(TimeSpan.FromSeconds(20)));
            // Id 42, text "Sabotage" and type 7 must match the alarm defined in the data.
            Assert.Equal(new object[] { 42, "Sabotage", 7 }, new object[] { alarm.Id, alarm.AlarmText, alarm.AlarmType });
        }

        [Fact]
        public void AnOfflineUnitGetsItsDataEncryptedWithItsDomainsKey()
        {
            LogOn();
            Assert.Equal("Lock 9", _provider.GetOfflineUnits(1).Single().Name);

            // Data for unit 9 on connection 1, the unit checked on the line above.
            var data = _provider.GetOfflineUnitBinaryData(1, 9, true);
            // Key bytes 1 to 16 and IV bytes 0 to 15, the same values the reader in the log upload
            // test is given.
            byte[] domainKey = Enumerable.Range(1, 16).Select(b => (byte)b).ToArray();
            byte[] iv = Enumerable.Range(0, 16).Select(b => (byte)b).ToArray();
            // Decrypted with AES in CBC mode with zero padding, so the output length is a whole
            // number of 16-byte blocks.
            byte[] identification = RcoAesEncryption.Decrypt(data.IdentificationData, domainKey, iv, PaddingMode.Zeros, CipherMode.CBC);
            Assert.Equal(12, BitConverter.ToUInt16(identification, 8));
            // The first four bytes hold the CRC32 of the whole block computed with those four
            // bytes set to zero.
            Assert.Equal(BitConverter.ToUInt32(identification, 0), Crc32.CalculateCrc(identification.Take(4).Select(b => (byte)0).Concat(identification.Skip(4)).ToArray()));
            // Error code 0, deployment data in whole 16-byte blocks, and a 32-byte log request.
            Assert.Equal(new[] { 0, 0, 32 }, new[] { data.ErrorCode, data.DeploymentData.Length % 16, data.LogDataRequest.Length });
            Assert.False(string.IsNullOrEmpty(data.SyncStamp));
        }

        [Fact]
        public void GeneralProceduresAnswerAndDatabaseJobsReachTheSystemsDatabase()
        {
            LogOn();
            var token = Stamped(new DefaultRequest());
            // A length of 8 gives 16 hexadecimal characters, two per byte.
            token.Parameters["length"] = new DataClass { Data = 8 };
            Assert.Matches("^[0-9A-F]{16}$", (string)Service.GenerateRandomToken(token).Data);

            // No SQL Server here: the entity and web-admin jobs build the model and get as far as opening the
            // system's database.
            var count = Service.Count(Stamped(new DefaultRequest()), "RaEntityFrameworkContext.Fenvatia.Models.VAdminCard");
            // Count takes the entity type by its full name.
            Assert.Equal(MessageResponseType.Error, count.MessageResponse);
            Assert.Equal("Exception has been thrown by the target of an invocation.", count.Message);
            var search = Stamped(new DefaultRequest());
            // The filter travels in the "sqlinject" parameter.
            search.Parameters["sqlinject"] = new DataClass { Data = "it.Blocked = 1" };
            Assert.Equal("The underlying provider failed on Open.", Service.ElsWebAdmin_SearchCard(search).Message);

            // What a read hands back travels as DbBase, with the table number that a save's signals name.
            var serializer = new DataContractSerializer(typeof(DefaultResponse));
            // Serializing a DefaultResponse that holds a VAdminCard in a List<DbBase> and reading
            // it back shows the derived type survives the trip.
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new DefaultResponse { EntityObjects = new List<DbBase> { new VAdminCard { Id = 101, Name = "Card 101" } } });
            stream.Position = 0;
            var card = (VAdminCard)((DefaultResponse)serializer.ReadObject(stream)).EntityObjects.Single();
            // The card keeps its name and reports VadminCards as its table number.
            Assert.Equal(new object[] { "Card 101", RaTable.VadminCards }, new object[] { card.Name, card.RaTableNumber });
        }

        [Fact]
        public void TheAdminBinConsoleSearchesAndCleansTheBinOfALiveService()
        {
            // Runs the console against the live host with the address, system, user and password;
            // "-b" is the option under test.
            var start = new ProcessStartInfo("mono", $"DaldaLia.M5.AdminBinConsole.exe {Address} Demo operator secret -b")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            string output;
            using (var process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe.
                output = process.StandardOutput.ReadToEnd();
                // The console gets 60 seconds and must exit with code 0.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }
            Assert.Contains("Batch [search] processed 1 rows", output);
            Assert.Contains("Cleaned admin bin successfully.", output);

            // The test logs on only after the console has finished, to read the bin.
            LogOn();
            // Asks for the first page of ten rows, starting at row 1.
            var bin = Service.GetAdminBinItems(Stamped(new AdminBinRequest { Paging = true, StartRow = 1, PageSize = 10 }));
            // After the search and the clean, the bin holds exactly one item, with ref_id 101.
            Assert.Equal(new[] { 101 }, bin.AdminItemObjectsToSet.Select(i => i.ref_id));
            // The generic array mapping gives the service's business objects back.
            Assert.Equal(new[] { 101 }, ServiceDtoMapper.FromDataTransferObjects<List<DaldaLia.M5.BusinessObjects.AdminItem>>(bin.AdminItemObjectsToSet).Select(i => i.ref_id));
        }
    }
}
