/*
 * Runs the drawing facade end to end on the Demo system, with the data access objects, facades and
 * converter taken from the service's own container. Each test logs on, builds drawings from
 * objects read through the data access objects, then saves, reads, updates, relates them to units
 * or publishes them. It checks what the facade returns and what the converted rows and graphics
 * hold. The data comes from the XML file that RASERVER_DATA names, set before the container is
 * built. Rows stay in shared memory between tests, so tests that need drawings save their own and
 * look them up by id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ApplicationConfiguration;
using DaldaLia.M5.BusinessLogic;
using DaldaLia.M5.BusinessLogic.DrawingLogic;
using DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.BusinessObjects.Video;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess;
using DaldaLia.M5.RaServerDataAccess.Rcard5000;
using DaldaLia.M5.RaServerDataAccess.Storage;
using DaldaLia.M5.UsageCounter;
using DaldaLia.M5.UsageCounterContract;
using RACLILib;
using SystemResources;
using DaldaLia.M5.RcardService.Service;
using Xunit;
using Unit = DaldaLia.M5.BusinessObjects.Unit;

namespace DrawingLogic.Tests
{
    /// <summary>
    /// The drawing facades, the drawing logic and the rTouch 5.0 converter on the RaServer stand-in (data in
    /// RaServerData.xml), joined as the service's container joins them. The tests share the stand-in's memory, so
    /// each makes drawings of its own.
    /// </summary>
    public class DrawingLogicTests
    {
        /// <summary>
        /// Built once by the static constructor, so every test resolves the same data access
        /// objects and facades from it.
        /// </summary>
        private static readonly RcardServiceContainer Container;
        private readonly IRaSystemConnection _connection;
        private readonly IDrawingFacade _drawings;

        /// <summary>
        /// The environment variable is set first, so the data file is named before the container
        /// and anything it creates start up.
        /// </summary>
        static DrawingLogicTests()
        {
            // CodeBase is a URI; its LocalPath gives the folder of the test assembly, where
            // RaServerData.xml is looked for.
            string folder = Path.GetDirectoryName(new Uri(typeof(DrawingLogicTests).Assembly.CodeBase).LocalPath);
            Environment.SetEnvironmentVariable("RASERVER_DATA", Path.Combine(folder, "RaServerData.xml"));

            // The service's own container (DaldaLia.M5.RcardService.Service), which joins the data access, facades and converter.
            Container = new RcardServiceContainer();
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh logon session and
        /// connection to the Demo system.
        /// </summary>
        public DrawingLogicTests()
        {
            var session = new RcardSystemDao(Container.Resolve<ILogger>(), Container.Resolve<ILanguageService>());
            // The connection exists only after this logon, and every facade call below takes it as
            // its first argument.
            session.Logon(new RcardSystem { SystemName = "Demo" }, "operator", "secret", M5ApplicationId.M5Application.RControl, true);
            _connection = session.RaSystemConnection;
            _drawings = Container.Resolve<IDrawingFacade>();
        }

        /// <summary>
        /// Single throws when no element or more than one matches, so a lookup also asserts that
        /// the match is unique.
        /// </summary>
        private T Find<T>(List<T> list, Func<T, bool> match) => list.Single(match);

        /// <summary>
        /// A drawing holding a door, a camera, an alarm area, an input section and an attendance area, made from the
        /// objects as the editor drops them, and saved.
        /// </summary>
        private Drawing SaveNewDrawing(string name, bool showInRControl = true)
        {
            // The three-byte background lets later reads check that the image makes the round
            // trip; ShowInRcontrol decides whether the RControl page reads include the drawing.
            var drawing = new Drawing { Name = name, BackgroundImage = new byte[] { 9, 8, 7 }, ZoomLevel = 100, ParentModelId = -1, ShowInRcontrol = showInRControl };
            // The single alarm input of unit 4098 in alarm area 1; the inputs test shows it is
            // "Window" on port 3.
            AlarmSection window = Container.Resolve<IAlarmFacade>().GetAlarmUnitInputPhysical(_connection, 4098, 1).Single();
            var objects = new BusinessObject[]
            {
                Container.Resolve<IUnitDao>().GetUnitById(_connection, 4098), Container.Resolve<IVideoSystemDao>().GetCamera(_connection, 2),
                Container.Resolve<IAlarmAreaDao>().ReadById(_connection, 1), window, Container.Resolve<IAttendanceAreaDao>().ReadById(_connection, 1)
            };
            // Each object becomes an item of the matching drawing type. Drawing id 0 is passed
            // because the drawing has no id until it is saved, and all items share location (10,
            // 20).
            foreach (BusinessObject dropped in objects)
            {
                DrawingItem item = _drawings.CreateDrawingItem(_connection, 0, dropped);
                item.LocationOnDrawing = new Point(10, 20);
                drawing.Items.Add(item);
            }
            ((DrawingDoor)drawing.Items[0]).AllowUnlockDoor = new BoolWithTimeSpanProperty(true, 5, true, 2);
            // The returned drawing carries the saved Id and item ids, which the tests use
            // afterwards.
            return _drawings.CreateDrawing(_connection, drawing);
        }

        [Fact]
        public void DrawingsAndTheirImagesAreRead()
        {
            Drawing saved = SaveNewDrawing("Read me");

            // A missing id such as 99999 reads as null rather than throwing.
            Drawing read = _drawings.ReadDrawing(_connection, saved.Id);
            Assert.Equal("Read me", read.Name);
            Assert.Null(_drawings.ReadDrawing(_connection, 99999));
            // The read returns the items grouped by type (alarm area, section, camera, door,
            // attendance area), not in the order they were added, so the door sits at index 3 here
            // instead of 0.
            Assert.Equal(new[] { typeof(DrawingAlarmArea), typeof(DrawingAlarmSection), typeof(DrawingCamera), typeof(DrawingDoor), typeof(DrawingAttendanceArea) }, read.Items.Select(i => i.GetType()));
            var door = (DrawingDoor)read.Items[3];
            // The read fills in the unit's name and position and both icon images. Icons 1 and 2
            // are the ones CreateDrawingItem gives a door, and the unlock setting comes back with
            // time span 5.
            Assert.Equal(new object[] { "Door 1", "Hall", new byte[] { 1, 2, 3 }, new byte[] { 4, 5, 6 }, true, 5 },
                new object[] { door.Unit.Name, door.Unit.Position, door.ClosedIcon.Icon.ItemIcon, door.OpenedIcon.Icon.ItemIcon, door.AllowUnlockDoor.IsActivated, door.AllowUnlockDoor.TimeSpan });
            var section = (DrawingAlarmSection)read.Items[1];
            // The section's unit name is taken from unit 4098, "Door 1".
            Assert.Equal(new object[] { "Window", 103, "Door 1" }, new object[] { section.AlarmSection.Name, section.AlarmSection.AlarmAddress, section.AlarmSection.UnitName });
            Assert.Equal("Gate camera", ((DrawingCamera)read.Items[2]).Camera.Name);
            Assert.Equal("Office", ((DrawingAttendanceArea)read.Items[4]).AttendanceArea.Name);

            // The background can be read alone as well as through ReadDrawings.
            // ReadDrawingItemBackground takes an icon id, and 3 is the camera icon.
            Assert.Equal(new byte[] { 9, 8, 7 }, _drawings.ReadDrawingBackground(_connection, saved.Id).BackgroundImage);
            Assert.Equal(new byte[] { 7, 8, 9 }, _drawings.ReadDrawingItemBackground(_connection, 3).ItemIcon);
            Assert.Equal(new byte[] { 9, 8, 7 }, Find(_drawings.ReadDrawings(_connection), d => d.Id == saved.Id).BackgroundImage);
            Assert.Contains(_drawings.ReadDrawingsWithoutImages(_connection), d => d.Id == saved.Id);

            // Turning the read drawing into a copy sets its id and every item id to 0, so saving
            // it would create new rows. Distinct over all these ids giving just {0} proves this,
            // and the name changes too.
            _drawings.TransformToCopyOfDrawing(read);
            Assert.Equal(new[] { 0 }, read.Items.Select(i => i.Id).Concat(new[] { read.Id }).Distinct());
            Assert.NotEqual("Read me", read.Name);
        }

        [Fact]
        public void DrawingIsSavedWithItemsUpdatedAndDeleted()
        {
            Drawing drawing = SaveNewDrawing("Save me");
            // Saved only to be the target of a link item added to the first drawing.
            Drawing other = SaveNewDrawing("Link target");
            // Saving gave every item an id of its own.
            Assert.All(drawing.Items, i => Assert.NotEqual(0, i.Id));

            Drawing read = _drawings.ReadDrawing(_connection, drawing.Id);
            read.Name = "Saved";
            read.Items.RemoveAll(i => i is DrawingCamera);
            read.Items.OfType<DrawingDoor>().Single().ShowPosOnDrawing = new BoolProperty(true);
            // A link item pointing at other, made with the saved drawing's id; a drawing cannot
            // link to itself, as the creation test shows.
            read.Items.Add(_drawings.CreateDrawingItem(_connection, read.Id, other));
            // Waits a second before the update, as the other update steps do, so the stamp written
            // now differs from the one written at creation.
            System.Threading.Thread.Sleep(1000);
            _drawings.UpdateDrawing(_connection, read);

            Drawing updated = _drawings.ReadDrawing(_connection, drawing.Id);
            Assert.Equal("Saved", updated.Name);
            Assert.DoesNotContain(updated.Items, i => i is DrawingCamera);
            Assert.True(updated.Items.OfType<DrawingDoor>().Single().ShowPosOnDrawing.IsActivated);
            // The new link item reads back as DrawingLinkDrawing referring to other.
            Assert.Equal(other.Id, updated.Items.OfType<DrawingLinkDrawing>().Single().ReferencedDrawing.Id);

            // Only the ShowInRcontrol flag is sent, on a drawing object that carries nothing but
            // the id.
            _drawings.UpdateDrawingShowInRControl(_connection, new Drawing { Id = drawing.Id, ShowInRcontrol = false });
            Assert.False(_drawings.ReadDrawingBackground(_connection, drawing.Id).ShowInRcontrol);

            // Deleting other is expected to throw while "Saved" still links to it; once the
            // linking drawing is gone, the same delete succeeds.
            Assert.Throws<Exception>(() => _drawings.DeleteDrawing(_connection, other));
            // A relation to unit 4099 is set so the delete can be shown to remove the drawing's
            // relations too.
            _drawings.SetRelation(_connection, new DrawingUnitRelation { DrawingId = drawing.Id, UnitId = 4099 });
            Assert.True(_drawings.DeleteDrawing(_connection, updated));
            Assert.DoesNotContain(_drawings.ReadDrawingsWithoutImages(_connection), d => d.Id == drawing.Id);
            // The door rows and the unit relation are removed along with the drawing.
            Assert.Empty(Container.Resolve<IDrawingDoorDao>().ReadByDrawingId(_connection, drawing.Id));
            Assert.Null(_drawings.ReadUnitRelation(_connection, drawing.Id, 4099));
            Assert.True(_drawings.DeleteDrawing(_connection, other));
        }

        [Fact]
        public void ItemsAreCreatedFromDroppedObjects()
        {
            // A dropped unit becomes a door with closed icon 1 and opened icon 2; nothing is saved
            // in this test.
            var door = (DrawingDoor)_drawings.CreateDrawingItem(_connection, 5, Container.Resolve<IUnitDao>().GetUnitById(_connection, 4098));
            Assert.Equal(new[] { 1, 2 }, new[] { door.ClosedIcon.Icon.Id, door.OpenedIcon.Icon.Id });
            Assert.Equal(3, ((DrawingCamera)_drawings.CreateDrawingItem(_connection, 5, new Camera { Id = 2 })).CameraIcon.Icon.Id);
            Assert.Equal(4, ((DrawingAlarmSection)_drawings.CreateDrawingItem(_connection, 5, new AlarmSection())).AlarmSectionIcon.Icon.Id);
            // A new alarm area item starts with a set of corners already filled in.
            Assert.NotEmpty(((DrawingAlarmArea)_drawings.CreateDrawingItem(_connection, 5, new AlarmArea())).AreaCorners);
            Assert.IsType<DrawingAttendanceArea>(_drawings.CreateDrawingItem(_connection, 5, new AttendanceArea()));
            Assert.Equal(6, ((DrawingLinkDrawing)_drawings.CreateDrawingItem(_connection, 5, new Drawing { Id = 6 })).ReferencedDrawing.Id);
            // Linking drawing 6 from inside drawing 6 is refused.
            Assert.ThrowsAny<Exception>(() => _drawings.CreateDrawingItem(_connection, 6, new Drawing { Id = 6 }));
        }

        [Fact]
        public void RelationsAreSetOnePerDrawingAndUnitWithOneDefaultDrawingPerUnit()
        {
            Drawing first = SaveNewDrawing("Relation 1"), second = SaveNewDrawing("Relation 2");

            // First relation of "Relation 1" to unit 4098, marked as the default drawing.
            DrawingUnitRelation a = _drawings.SetRelation(_connection, new DrawingUnitRelation { DrawingId = first.Id, UnitId = 4098, IsDefaultDrawing = true });
            // Setting the same drawing and unit again updates that relation instead of adding one:
            // the id stays the same and IsLogonRequired is stored.
            DrawingUnitRelation again = _drawings.SetRelation(_connection, new DrawingUnitRelation { DrawingId = first.Id, UnitId = 4098, IsDefaultDrawing = true, IsLogonRequired = true });
            Assert.Equal(a.Id, again.Id);
            // Making the second drawing the default for unit 4098 clears the flag on the first, so
            // the unit keeps one default drawing.
            DrawingUnitRelation b = _drawings.SetRelation(_connection, new DrawingUnitRelation { DrawingId = second.Id, UnitId = 4098, IsDefaultDrawing = true, IsEvacuationPlan = true });

            Assert.False(_drawings.ReadUnitRelationById(_connection, a.Id).IsDefaultDrawing);
            Assert.True(_drawings.ReadUnitRelationById(_connection, a.Id).IsLogonRequired);
            Assert.True(_drawings.ReadUnitRelation(_connection, second.Id, 4098).IsDefaultDrawing);
            Assert.Contains(_drawings.ReadUnitRelations(_connection), r => r.Id == b.Id && r.IsEvacuationPlan);

            // Deleting by id removes just that relation.
            _drawings.DeleteUnitRelationsById(_connection, a.Id);
            Assert.Null(_drawings.ReadUnitRelationById(_connection, a.Id));
            // DeleteUnitRelations clears every relation in the system, including any that other
            // tests left behind.
            _drawings.DeleteUnitRelations(_connection);
            Assert.Empty(_drawings.ReadUnitRelations(_connection));
        }

        [Fact]
        public void PublishingConvertsRelatedDrawingsForTheUnitsAndGivesTheRelationStatus()
        {
            Drawing drawing = SaveNewDrawing("Publish me");
            Drawing unrelated = SaveNewDrawing("Not published");
            DrawingUnitRelation relation = _drawings.SetRelation(_connection, new DrawingUnitRelation { DrawingId = drawing.Id, UnitId = 4098, BringToFrontOnAlarm = true });
            // With no relation the status is Red; a relation that was never published is Yellow.
            Assert.Equal(RelationStatus.Red, _drawings.GetRelationStatus(_connection, null));
            Assert.Equal(RelationStatus.Yellow, _drawings.GetRelationStatus(_connection, relation));

            // Publishes the related drawings; only "Publish me" has a relation, so "Not published"
            // gets no converted row.
            _drawings.RefreshAllDrawingUnitRelations(_connection, 21);

            var converted = Container.Resolve<IDrawingConvertedDao>().Read(_connection);
            Assert.DoesNotContain(converted, c => c.DrawingId == unrelated.Id);
            DrawingConverted published = converted.Single(c => c.DrawingId == drawing.Id);
            Assert.Equal(DataFormatType.CONCATENATED_OBJECTS, published.DrawingType);
            // DrawingData holds UTF-8 XML whose root carries the drawing name and a gfxs list.
            XElement xml = XElement.Parse(Encoding.UTF8.GetString(published.DrawingData));
            Assert.Equal("Publish me", (string)xml.Attribute("name"));
            List<XElement> gfxs = xml.Element("gfxs").Elements("gfx").ToList();
            // Four gfx entries: two for the door and one each for the alarm area and the input
            // section, so the camera and the attendance area add none.
            Assert.Equal(4, gfxs.Count);
            List<XElement> door = gfxs.Where(g => (string)g.Attribute("guid") == "{pk4098|tbl14}").ToList();
            // Bit 2 of cap tells the two door entries apart: for cap 4, 4 >> 2 & 1 is 1, and for
            // cap 0 it is 0.
            Assert.Equal(new[] { "0", "1" }, door.Select(g => (((int)g.Attribute("cap")) >> 2 & 1).ToString()));
            // Both door entries carry the same command, built from the unlock setting made in
            // SaveNewDrawing: the unlocked code, time span 5, 1 for the third constructor argument
            // and access level 2, then the pin-code mode after the slash.
            Assert.All(door, g => Assert.Equal($"{(int)M5ServerTypes.Types.DoorManoverControl.UNLOCKED},5,1,2/{(int)M5ServerTypes.Types.DoorManoverControl.PINCODE_MODE}", (string)g.Attribute("cmd")));
            // An alarm area is keyed by its own id with tbl21; the door is keyed by pk4098 with
            // tbl14.
            Assert.Contains(gfxs, g => (string)g.Attribute("guid") == $"{{pk{drawing.Items.OfType<DrawingAlarmArea>().Single().AlarmArea.Id}|tbl21}}");
            // The section's key adds io3, its input port, and type1 to the unit's key.
            Assert.Contains(gfxs, g => (string)g.Attribute("guid") == "{pk4098|tbl14|io3|type1}");

            List<DrawingConvertedGraphic> graphics = Container.Resolve<IDrawingConvertedGraphicDao>().Read(_connection);
            // Area graphics are stored per item, matched through DrawingIconId to the area item's
            // id.
            DrawingConvertedGraphic area = graphics.Single(g => g.GraphicType == DataFormatType.AREA && g.DrawingIconId == drawing.Items.OfType<DrawingAlarmArea>().Single().Id);
            List<Point> corners = drawing.Items.OfType<DrawingAlarmArea>().Single().AreaCorners;
            // The area graphic starts with a 4-byte count equal to corners minus 2, then 24 bytes
            // per counted entry; for six corners that is a count of 4 and 4 + 4 * 24 = 100 bytes.
            Assert.Equal(corners.Count - 2, BitConverter.ToInt32(area.GraphicObject, 0));
            Assert.Equal(4 + (corners.Count - 2) * 24, area.GraphicObject.Length);
            // The background is published as a JPG graphic keyed by the drawing id, with its bytes
            // unchanged.
            Assert.Contains(graphics, g => g.GraphicType == DataFormatType.JPG && g.DrawingIconId == drawing.Id && g.GraphicObject.SequenceEqual(new byte[] { 9, 8, 7 }));
            // A graphic relation row links the converted drawing to the door item.
            Assert.Contains(Container.Resolve<IDrawingConvertedGraphicRelationDao>().Read(_connection), r => r.DrawingConvertedId == published.Id && r.DrawingItemId == drawing.Items.OfType<DrawingDoor>().Single().Id);
            DrawingConvertedUnitRelation unitRelation = Container.Resolve<IDrawingConvertedUnitRelationDao>().ReadByRelation(_connection, drawing.Id, 4098);
            // BringToFrontOnAlarm true is stored as 1, and the default flag, never set, as 0.
            Assert.Equal(new[] { relation.Id, 1, 0 }, new[] { unitRelation.DrawingUnitRelationId, unitRelation.BringToFrontOnAlarm, unitRelation.IsDefaultDrawing });

            // The server keeps the status of each relation as its panel reports it; here the test reports it.
            RaTableData relations = RaServerData.Current.FindSystem(s => s.Name == "Demo", "Demo").Table(82);
            // Sets the RelationStatus column of the row whose first column holds the relation id.
            relations.Rows.Single(r => (int)r[0] == relation.Id)[relations.Index("RelationStatus")] = (int)RelationStatus.Published;
            Assert.Equal(RelationStatus.Published, _drawings.GetRelationStatus(_connection, relation));

            Drawing renamed = _drawings.ReadDrawing(_connection, drawing.Id);
            renamed.Name = "Published again";
            // A six-corner L-shaped outline, so after republishing the count word reads 6 - 2 = 4.
            renamed.Items.OfType<DrawingAlarmArea>().Single().AreaCorners = new List<Point> { new Point(0, 0), new Point(20, 0), new Point(20, 10), new Point(10, 10), new Point(10, 20), new Point(0, 20) };
            System.Threading.Thread.Sleep(1000);
            _drawings.UpdateDrawing(_connection, renamed);
            // Publishing again rewrites the converted drawing and updates the area graphic under
            // the same id.
            _drawings.RefreshAllDrawingUnitRelations(_connection, 22);
            DrawingConverted republished = Container.Resolve<IDrawingConvertedDao>().Read(_connection).Single(c => c.DrawingId == drawing.Id);
            Assert.Equal("Published again", (string)XElement.Parse(Encoding.UTF8.GetString(republished.DrawingData)).Attribute("name"));
            Assert.Equal(4, BitConverter.ToInt32(Container.Resolve<IDrawingConvertedGraphicDao>().Read(_connection).Single(g => g.Id == area.Id).GraphicObject, 0));

            // Once the relation is removed, the next publish drops the converted drawing and its
            // unit relation.
            _drawings.DeleteUnitRelationsById(_connection, relation.Id);
            _drawings.RefreshAllDrawingUnitRelations(_connection, 23);
            Assert.DoesNotContain(Container.Resolve<IDrawingConvertedDao>().Read(_connection), c => c.DrawingId == drawing.Id);
            Assert.Null(Container.Resolve<IDrawingConvertedUnitRelationDao>().ReadByRelation(_connection, drawing.Id, 4098));
        }

        [Fact]
        public void StateWindowsAreListedAndUpgradedToDrawings()
        {
            // The three state windows are listed in the order the server holds them.
            Assert.Equal(new[] { "Old hall", "Empty", "One row" }, _drawings.GetStateWindows(_connection, false).Select(w => w.Name));

            // Upgrading builds a drawing that is not saved (id 0) from state window 1, keeping its
            // name and its password requirement.
            Drawing upgraded = _drawings.UpgradeStateWindow(_connection, 1);
            Assert.Equal(new object[] { "Old hall", true, 0 }, new object[] { upgraded.Name, upgraded.OperationalModeRequiresPassword, upgraded.Id });
            var door = upgraded.Items.OfType<DrawingDoor>().Single();
            // The door's position and permissions come from the state window's entry for unit
            // 4098.
            Assert.Equal(new object[] { 4098, new Point(49, 59), true, true }, new object[] { door.Unit.Id, door.LocationOnDrawing, door.ShowNameOnDrawing.IsActivated, door.AllowDoorOpenType1.IsActivated });
            var area = upgraded.Items.OfType<DrawingAlarmArea>().Single();
            Assert.Equal(new object[] { 1, new Point(10, 20), true }, new object[] { area.AlarmArea.Id, area.LocationOnDrawing, area.AllowTurnEntrenceSignalOff.IsActivated });
            Assert.Equal(new Point(79, 89), upgraded.Items.OfType<DrawingAlarmSection>().Single().LocationOnDrawing);
            var camera = upgraded.Items.OfType<DrawingCamera>().Single();
            Assert.Equal(new object[] { 2, 90 }, new object[] { camera.Camera.Id, camera.CameraDirection.Angle });
            // State window 2 has no entries, so its drawing has no items.
            Assert.Empty(_drawings.UpgradeStateWindow(_connection, 2).Items);
            // A door entry of fewer than 12 values is laid out in a row, its permissions read from the second value on.
            door = _drawings.UpgradeStateWindow(_connection, 3).Items.OfType<DrawingDoor>().Single();
            Assert.Equal(new object[] { new Point(9, 9), true, 5 }, new object[] { door.LocationOnDrawing, door.AllowDoorOpenType1.IsActivated, door.AllowUnlockDoor.TimeSpan });
        }

        [Fact]
        public void RControlDrawingsAreReadPageByPageWithTheirItems()
        {
            Drawing first = SaveNewDrawing("Page 1"), hidden = SaveNewDrawing("Hidden", false), second = SaveNewDrawing("Page 2");
            // Page 1 with a size of 1000 takes in every RControl drawing; the one saved with
            // showInRControl false is left out.
            List<Drawing> all = _drawings.GetAllRControlDrawings(_connection, 1, 1000);
            Assert.DoesNotContain(all, d => d.Id == hidden.Id);
            int index = all.FindIndex(d => d.Id == first.Id);

            // Pages count from 1 while index counts from 0, so with size 1 page index + 1 holds
            // first and page index + 2 the drawing after it, second. For example, index 4 gives
            // page 6, the sixth drawing.
            Drawing page = _drawings.GetAllRControlDrawings(_connection, index + 2, 1).Single();
            Assert.Equal(second.Id, page.Id);
            // Page reads bring all five items.
            Assert.Equal(5, page.Items.Count);
            // The icon images are not loaded on a page read.
            Assert.Null(page.Items.OfType<DrawingDoor>().Single().ClosedIcon.Icon.ItemIcon);
        }

        [Fact]
        public void ObjectTreeGivesChildrenAndReferencingObjects()
        {
            var tree = Container.Resolve<IObjectRelationFacade>();
            // All child types combined, so GetChildren is not filtered by kind.
            const ChildRelationObjectTypes all = ChildRelationObjectTypes.AlarmArea | ChildRelationObjectTypes.AlarmSystem | ChildRelationObjectTypes.AttendanceArea |
                ChildRelationObjectTypes.CentralUnit | ChildRelationObjectTypes.CentralUnitConnection | ChildRelationObjectTypes.Section | ChildRelationObjectTypes.Unit;

            // The children of domain 1 include the alarm system and alarm area 2.
            List<BusinessObject> domain = tree.GetChildren(_connection, new Domain { Id = 1 }, all);
            Assert.Contains(domain, o => o is AlarmSystem);
            Assert.Contains(domain, o => o is AlarmArea a && a.Id == 2);
            Assert.True(tree.HasChildren(_connection, new Domain { Id = 1 }, ChildRelationObjectTypes.CentralUnitConnection));
            Assert.Contains(tree.GetChildren(_connection, new AlarmArea { Id = 1 }, all), o => o is AlarmSection s && s.AlarmAddress == 103);
            // Areas found under the alarm system come with their UnitLite set.
            Assert.Contains(tree.GetChildren(_connection, domain.OfType<AlarmSystem>().Single(), all), o => o is AlarmArea a && a.Id == 1 && a.UnitLite != null);
            List<BusinessObject> connection = tree.GetChildren(_connection, new CentralUnitConnection { Id = 1 }, all);
            Assert.Contains(connection, o => o is CentralUnit c && c.Id == 4097);
            Assert.Equal(new[] { 1 }, connection.OfType<AttendanceArea>().Select(a => a.Id));
            // Only units are asked for, and they come in id order 4098, 4099.
            Assert.Equal(new[] { 4098, 4099 }, tree.GetChildren(_connection, new CentralUnit { Id = 4097 }, ChildRelationObjectTypes.Unit).Select(u => ((Unit)u).Id));
            Assert.True(tree.HasChildren(_connection, new AttendanceArea { Id = 1 }, all));
            Assert.False(tree.HasChildren(_connection, new AttendanceArea { Id = 2 }, all));

            Drawing target = SaveNewDrawing("Referenced"), linking = SaveNewDrawing("Linking");
            // The link is added after saving, so UpdateDrawing stores it.
            linking.Items.Add(_drawings.CreateDrawingItem(_connection, linking.Id, target));
            _drawings.UpdateDrawing(_connection, linking);
            DrawingUnitRelation relation = _drawings.SetRelation(_connection, new DrawingUnitRelation { DrawingId = target.Id, UnitId = 4099 });
            // default(ReferencingObjectTypes) is the zero value of the flags; the call still
            // returns the linking drawing and the unit relation, in that order.
            List<BusinessObject> referencing = tree.GetReferencingObjects(_connection, target, default(ReferencingObjectTypes));
            Assert.Equal(new[] { linking.Id, relation.Id }, referencing.Select(o => o is Drawing d ? d.Id : ((DrawingUnitRelation)o).Id));
            // Removes the relation again so it stays out of the shared data.
            _drawings.DeleteUnitRelationsById(_connection, relation.Id);
        }

        [Fact]
        public void InputsOfAUnitInAnAlarmAreaAreListed()
        {
            AlarmSection input = Container.Resolve<IAlarmFacade>().GetAlarmUnitInputPhysical(_connection, 4098, 1).Single();
            // In order: name, alarm address, input port, alarm area id and central unit connection
            // id.
            Assert.Equal(new object[] { "Window", 103, 3, 1, 1 }, new object[] { input.Name, input.AlarmAddress, input.InputPortNumber, input.CompositeId.AlarmAreaId, input.CentralUnitConnectionId });
            // Unit 4099 has no inputs in area 1.
            Assert.Empty(Container.Resolve<IAlarmFacade>().GetAlarmUnitInputPhysical(_connection, 4099, 1));
        }

        [Fact]
        public void AttendanceAreasAreListed()
        {
            // The names are sorted so the check does not depend on the order of the read.
            Assert.Equal(new[] { "Meeting room", "Office" }, Container.Resolve<IAttendanceAreaFacade>().GetAttendanceAreas(_connection).Select(a => a.Name).OrderBy(n => n));
        }
    }
}
