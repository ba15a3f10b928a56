/*
 * Reads, creates, updates and deletes floor-plan drawings, the items placed on them (doors,
 * cameras, alarm areas, alarm sections, links to other drawings, attendance areas) and the
 * relations between drawings and units, passing each item to the data-access object for its
 * concrete type. ReadDrawingItems is the shared loader: it takes an item list for one drawing,
 * fills each entry from reference data and drops entries whose target cannot be read.
 * GetRControlDrawings reads every item table and lookup table once and feeds per-drawing slices to
 * ReadDrawingItems as caches. Update saves a drawing and then syncs its item rows in a fixed
 * update, create, delete order.
 */
namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using BusinessObjects;
    using BusinessObjects.Drawings;
    using BusinessObjects.Video;

    using DataAccessContract;

    using LanguageServices;

    using LoggingContract;

    using static SystemResources.Unit;

    /// <summary>
    /// Holds no state between calls except the injected data-access objects, so every method works
    /// only on the connection and arguments it is given.
    /// </summary>
    public class DrawingLogic
    {
        /// <summary>
        /// Upper limit for a door unit's name and position taken together; ReadDrawingItems
        /// shortens the unit name when the sum goes over it.
        /// </summary>
        public const int DrawingMaxUnitTextLen = 50;

        private readonly ILogger _logger;

        private readonly IAlarmAreaDao _alarmAreaDao;

        private readonly IAttendanceAreaDao _attendanceAreaDao;

        private readonly IDrawingAlarmAreaDao _drawingAlarmAreaDao;

        private readonly IDrawingAlarmSectionDao _drawingAlarmSectionDao;

        private readonly IDrawingAttendanceAreaDao _drawingAttendanceAreaDao;

        private readonly IDrawingCameraDao _drawingCameraDao;

        private readonly IDrawingDao _drawingDao;

        private readonly IDrawingDoorDao _drawingDoorDao;

        private readonly IDrawingLinkDrawingDao _drawingLinkDrawingDao;

        private readonly IVideoSystemDao _videoSystemDao;

        private readonly IUnitDao _unitDao;

        private readonly IDrawingItemIconDao _drawingItemIconDao;

        private readonly IAlarmRefDao _alarmRefDao;

        private readonly IDrawingUnitRelationDao _relationDao;

        private readonly ILanguageService _languageService;

        public DrawingLogic(
            ILogger logger,
            IAlarmAreaDao alarmAreaDao,
            IAttendanceAreaDao attendanceAreaDao,
            IDrawingAlarmAreaDao drawingAlarmAreaDao,
            IDrawingAlarmSectionDao drawingAlarmSectionDao,
            IDrawingAttendanceAreaDao drawingAttendanceAreaDao,
            IDrawingCameraDao drawingCameraDao,
            IDrawingDao drawingDao,
            IDrawingDoorDao drawingDoorDao,
            IDrawingLinkDrawingDao drawingLinkDrawingDao,
            IVideoSystemDao videoSystemDao,
            IUnitDao unitDao,
            IDrawingItemIconDao drawingItemIconDao,
            IAlarmRefDao alarmRefDao,
            IDrawingUnitRelationDao relationDao, 
            ILanguageService languageService) 
        {
            _logger = logger;
            _alarmAreaDao = alarmAreaDao;
            _attendanceAreaDao = attendanceAreaDao;
            _drawingAlarmAreaDao = drawingAlarmAreaDao;
            _drawingAlarmSectionDao = drawingAlarmSectionDao;
            _drawingAttendanceAreaDao = drawingAttendanceAreaDao;
            _drawingCameraDao = drawingCameraDao;
            _drawingDao = drawingDao;
            _drawingDoorDao = drawingDoorDao;
            _drawingLinkDrawingDao = drawingLinkDrawingDao;
            _videoSystemDao = videoSystemDao;
            _unitDao = unitDao;
            _drawingItemIconDao = drawingItemIconDao;
            _alarmRefDao = alarmRefDao;
            _relationDao = relationDao;
            _languageService = languageService;
        }

        private enum TextTranslations
        {
            CantFindAlarmArea = 59700,
            CantFindAlarmSection = 59701,
            CantFindUnit = 59702,
            CantFindCamera = 59507
        }

        /// <summary>
        /// Chooses the data-access object by the item's runtime type, testing the types in the
        /// order written; an item of any other type is not stored and the method returns null.
        /// </summary>
        public DrawingItem CreateDrawingItem(IRaSystemConnection connection, DrawingItem drawingItem)
        {
            if (drawingItem is DrawingDoor)
            {
                return _drawingDoorDao.Create(connection, (DrawingDoor)drawingItem);
            }

            if (drawingItem is DrawingCamera)
            {
                return _drawingCameraDao.Create(connection, (DrawingCamera)drawingItem);
            }

            if (drawingItem is DrawingAlarmArea)
            {
                return _drawingAlarmAreaDao.Create(connection, (DrawingAlarmArea)drawingItem);
            }

            if (drawingItem is DrawingAlarmSection)
            {
                return _drawingAlarmSectionDao.Create(connection, (DrawingAlarmSection)drawingItem);
            }

            if (drawingItem is DrawingLinkDrawing)
            {
                return _drawingLinkDrawingDao.Create(connection, (DrawingLinkDrawing)drawingItem);
            }

            if (drawingItem is DrawingAttendanceArea)
            {
                return _drawingAttendanceAreaDao.Create(connection, (DrawingAttendanceArea)drawingItem);
            }

            return null;

        }

        /// <summary>
        /// Passes the overview flag straight through to the drawing data-access object.
        /// </summary>
        public List<StateWindow> GetStateWindows(IRaSystemConnection connection, bool overview = false)
        {
            return _drawingDao.GetStateWindows(connection, overview);
        }

        /// <summary>
        /// Every cache argument is optional. A null cache makes the method read that data for
        /// drawingId itself, and a supplied cache is used instead of reading. Supplied lists are
        /// changed in place: entries whose target cannot be read are removed and the kept entries
        /// get new references and icons. The result lists items grouped by kind in a fixed order:
        /// alarm areas, alarm sections, cameras, doors, link drawings, attendance areas.
        /// </summary>
        public List<DrawingItem> ReadDrawingItems(
            IRaSystemConnection connection,
            int drawingId,
            Dictionary<int, DrawingItemIcon> iconCache = null,
            List<DrawingAlarmArea> alarmAreaCache = null,
            List<DrawingAlarmSection> alarmSectionCache = null,
            List<DrawingCamera> drawingCameraCache = null,
            List<DrawingDoor> doorsCache = null,
            List<DrawingLinkDrawing> linkDrawingsCache = null,
            List<DrawingAttendanceArea> attendanceAreaCache = null,
            Dictionary<int, AttendanceArea> attendanceAreasById = null,
            Dictionary<int, Camera> camerasById = null,
            Dictionary<int, AlarmArea> alarmAreasById = null)
        {
            var items = new List<DrawingItem>();
            // Icons are keyed by Id; ToDictionary throws if the icon table returns two icons with
            // the same Id.
            var drawingItemIcons = iconCache                                   
                                  ?? _drawingItemIconDao.Read(connection).ToDictionary(x => x.Id, x => x);         


            // Lookups in alarmAreasById that miss fall back to a single read by id, so a partial
            // cache still works.
            var alarmAreas = alarmAreaCache ?? _drawingAlarmAreaDao.ReadByDrawingId(connection, drawingId);
            // Entries to drop are collected here and removed after the loop, because removing from
            // alarmAreas while the Where query enumerates it would throw
            // InvalidOperationException.
            var alarmAreasToRemove = new List<DrawingAlarmArea>();
            // Entries whose AlarmArea is null are skipped by the loop but stay in the list, so
            // they reach the result as they are.
            foreach (var alarmArea in alarmAreas.Where(aa => aa.AlarmArea != null))     
            {
                var alarm = alarmAreasById != null && alarmAreasById.ContainsKey(alarmArea.AlarmArea.Id) ? alarmAreasById[alarmArea.AlarmArea.Id] : _alarmAreaDao.ReadById(connection, alarmArea.AlarmArea.Id);
                if (alarm == null)
                {
                    _logger.Debug($"Alarm area with Id {alarmArea.AlarmArea.Id} is not found or not accesible - excluded from drawing alarm areas");
                    alarmAreasToRemove.Add(alarmArea);

                    continue;
                }

                // The stored reference is replaced by the full alarm area object. When it comes
                // from alarmAreasById, the same object is shared by every drawing that shows this
                // area.
                alarmArea.AlarmArea = alarm;

                // The unit is looked up one by one for each alarm area. If no unit is found,
                // UnitLite keeps whatever value the alarm area already had.
                var alarmAreaUnit = _unitDao.GetUnitById(connection, alarmArea.AlarmArea.UnitId);
                if (alarmAreaUnit != null)
                {
                    alarmArea.AlarmArea.UnitLite = new UnitLite(alarmAreaUnit);
                }
            }

            foreach (var alarmAreaToRemove in alarmAreasToRemove)
            {
                alarmAreas.Remove(alarmAreaToRemove);
            }
            items.AddRange(alarmAreas);
            
            // Units are fetched in one batch before the loop, keyed by each section's
            // CompositeId.UnitId as it is before the loop below overwrites that id from the alarm
            // reference.
            var alarmSections = alarmSectionCache ?? _drawingAlarmSectionDao.ReadByDrawingId(connection, drawingId);
            var alarmSectionUnits = GetAlarmSectionUnits(connection, alarmSections);

            // Collected for removal after the loop for the same reason as alarmAreasToRemove.
            var alarmSectionsToRemove = new List<DrawingAlarmSection>();
            foreach (var alarmSection in alarmSections.Where(a => a.AlarmSection != null)) 
            {
                // The alarm reference is the source for the rest of the section's fields. If it
                // cannot be read, the section is dropped in the else branch.
                var alarmRef = _alarmRefDao.ReadByCompositeId(connection, alarmSection.AlarmSection.CompositeId);
                if (alarmRef != null)
                {
                    // These assignments overwrite the composite id and address fields in place
                    // with the values from the alarm reference.
                    alarmSection.AlarmSection.CompositeId.AlarmAreaId = alarmRef.AlarmAreaId;
                    alarmSection.AlarmSection.CompositeId.UnitId = alarmRef.UnitId;
                    alarmSection.AlarmSection.CompositeId.UnitInputOutputNumber = alarmRef.UnitInputOutputNumber;
                    alarmSection.AlarmSection.CompositeId.InputOrOutput = alarmRef.Type;
                    alarmSection.AlarmSection.InputPortNumber = alarmRef.UnitInputOutputNumber;
                    alarmSection.AlarmSection.UnitId = alarmRef.UnitId;
                    alarmSection.AlarmSection.IsVirtualConnection = InputType.IsVirtualInput((AlarmInputTypeNumber) alarmRef.UnitInputOutputNumber);
                    // Non-virtual inputs are numbered from one but looked up by zero-based index,
                    // so input 3 is read as index 2; virtual inputs pass their number through
                    // unchanged.
                    var ioIndex = !InputType.IsVirtualInput((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber) ? alarmRef.UnitInputOutputNumber - 1 : alarmRef.UnitInputOutputNumber;
                    alarmSection.AlarmSection.Name = _unitDao.GetUnitIoName(connection, alarmRef.UnitId, alarmRef.Type, ioIndex);
                    // The central-unit connection is derived from the unit id by UnitUtils.
                    alarmSection.AlarmSection.CentralUnitConnectionId = UnitUtils.ConnectionFromUnit(alarmRef.UnitId);
                    alarmSection.AlarmSection.AlarmAddress = alarmRef.AlarmAddress;
                    // Only the generic alarm type has the input number added to its translated
                    // text, for example the generic text followed by " 3" for input 3. Every other
                    // type shows its translated text alone.
                    var typeText = InputType.GetInputTextId((AlarmInputTypeNumber) alarmRef.UnitInputOutputNumber);
                    alarmSection.AlarmSection.TypeName = typeText == AlarmInputTypeText.GenericAlarm ? 
                        connection.LanguageService.GetText(typeText) + " " + alarmRef.UnitInputOutputNumber :
                        connection.LanguageService.GetText(typeText);

                    // Matches on UnitId against the batch read before the loop, so a section whose
                    // alarm reference names a unit outside that batch is not found and is dropped.
                    var alarmSecUnit = alarmSectionUnits.Find(x => x != null && x.UnitId == alarmRef.UnitId);
                    if (alarmSecUnit == null)
                    {
                        _logger.Debug($"Unit with Id {alarmRef.UnitId} is not found or not accesible for alarm section {alarmSection.AlarmSection.CompositeId} - alarm section is excluded from drawing");
                        alarmSectionsToRemove.Add(alarmSection);
                        continue;
                    }
                    // Name and position are copied only after the unit check passes, so a dropped
                    // section never gets partly filled unit fields.
                    alarmSection.AlarmSection.UnitName = alarmSecUnit.Name;
                    alarmSection.AlarmSection.UnitPosition = alarmSecUnit.Position;
                }
                else
                {
                    _logger.Debug($"Alarm section with Id {alarmSection.AlarmSection.CompositeId} is not found or not accesible - alarm section is excluded from drawing");
                    alarmSectionsToRemove.Add(alarmSection);
                    continue;
                }

                // Requires AlarmSectionIcon and its Icon to be set. An icon id missing from the
                // dictionary yields a property built from a null icon instead of an exception.
                var icon = drawingItemIcons.ContainsKey(alarmSection.AlarmSectionIcon.Icon.Id) ? drawingItemIcons[alarmSection.AlarmSectionIcon.Icon.Id] : null;
                alarmSection.AlarmSectionIcon = new DrawingItemIconProperty(icon);

            }

            // Removal runs after enumeration ends; the same pattern is used for cameras and doors
            // below.
            foreach (var alarmSectionToRemove in alarmSectionsToRemove)
            {
                alarmSections.Remove(alarmSectionToRemove);
            }
            items.AddRange(alarmSections);
            
            // Cameras follow the alarm-area pattern: entries with a null Camera stay in the list
            // unchanged, and an unreadable camera drops the entry.
            var cameras = drawingCameraCache ?? _drawingCameraDao.ReadByDrawingId(connection, drawingId);
            var camerasToRemove = new List<DrawingCamera>();
            foreach (var drawingCamera in cameras.Where(drawingCamera => drawingCamera.Camera != null))
            {
                Camera camera;
                // Only a cache miss is checked against the database for existence. A camera found
                // in camerasById is taken as is.
                if (camerasById != null && camerasById.ContainsKey(drawingCamera.Camera.Id))
                {
                    camera = camerasById[drawingCamera.Camera.Id];
                }
                else
                {
                    camera = _videoSystemDao.GetCamera(connection, drawingCamera.Camera.Id);
                    if (camera == null)
                    {
                        _logger.Debug($"Camera with Id  {drawingCamera.Camera.Id} is not found or not accesible - camera is excluded from drawing");
                        camerasToRemove.Add(drawingCamera);
                        continue;
                    }
                }

                // The cached or freshly read camera replaces the reference, and the camera icon is
                // then resolved through the dictionary like the section icon above.
                drawingCamera.Camera = camera;
                var icon = drawingItemIcons.ContainsKey(drawingCamera.CameraIcon.Icon.Id) ? drawingItemIcons[drawingCamera.CameraIcon.Icon.Id] : null;
                drawingCamera.CameraIcon = new DrawingItemIconProperty(icon);
            }

            foreach (var cameraToRemove in camerasToRemove)
            {
                cameras.Remove(cameraToRemove);
            }
            items.AddRange(cameras);

            // Door units are fetched in one batch before the loop.
            var doors = doorsCache ?? _drawingDoorDao.ReadByDrawingId(connection, drawingId);
            var doorUnits = GetDoorUnits(connection, doors);

            var doorsToRemove = new List<DrawingDoor>();
            // Entries whose Unit is null are kept unchanged, like the other kinds.
            foreach (var drawingDoor in doors.Where(d => d.Unit != null))
            {
                // Looks the door's Unit.Id up among the batched units; a miss drops the door.
                var drawingDoorUnit = doorUnits.Find(x => x != null && x.Id == drawingDoor.Unit.Id);
                if (drawingDoorUnit == null)
                {
                    _logger.Debug($"Unit with Id {drawingDoor.Unit.Id} is not found or not accesible - unit is excluded from drawing");
                    doorsToRemove.Add(drawingDoor);
                    continue;
                }

                // Shortening happens only when a position exists and the name plus position is
                // over the limit. The name keeps its first (46 - position length) characters, then
                // "~", then its last 3 characters, so the two together come to exactly 50.
                // Example: a 40-character name with a 20-character position (sum 60) keeps name
                // characters 0 to 25 and becomes 26 + 1 + 3 = 30 characters.
                if (drawingDoorUnit.Position != null && (drawingDoorUnit.Name.Length + drawingDoorUnit.Position.Length) > DrawingMaxUnitTextLen)
                {
                    drawingDoorUnit.Name = drawingDoorUnit.Name.Remove(DrawingMaxUnitTextLen - 4 - drawingDoorUnit.Position.Length, drawingDoorUnit.Name.Length + drawingDoorUnit.Position.Length - DrawingMaxUnitTextLen + 4) +
                                "~" + drawingDoorUnit.Name.Substring(drawingDoorUnit.Name.Length - 3, 3);
                    _logger.Debug("Unit name + position name longer than " + DrawingMaxUnitTextLen +  " - unit name shortened to :" + drawingDoorUnit.Name);
                }
                // The batched unit object, possibly with its shortened name, replaces the door's
                // reference.
                drawingDoor.Unit = drawingDoorUnit;

                // Doors have two icons, opened and closed, and each is resolved separately through
                // the same dictionary.
                var icon = drawingItemIcons.ContainsKey(drawingDoor.OpenedIcon.Icon.Id) ? drawingItemIcons[drawingDoor.OpenedIcon.Icon.Id] : null;
                drawingDoor.OpenedIcon = new DrawingItemIconProperty(icon);

                icon = drawingItemIcons.ContainsKey(drawingDoor.ClosedIcon.Icon.Id) ? drawingItemIcons[drawingDoor.ClosedIcon.Icon.Id] : null;
                drawingDoor.ClosedIcon = new DrawingItemIconProperty(icon);
            }

            foreach (var doorToRemove in doorsToRemove)
            {
                doors.Remove(doorToRemove);
            }
            items.AddRange(doors);

            // Link drawings are added as read, with no lookup and no filtering.
            var linkDrawings = linkDrawingsCache ?? _drawingLinkDrawingDao.ReadByDrawingId(connection, drawingId);
            items.AddRange(linkDrawings);

            // Attendance areas are never dropped; whatever the cache or ReadById returns, null
            // included, replaces the reference.
            var drawingAttendanceAreas = attendanceAreaCache ?? _drawingAttendanceAreaDao.ReadByDrawingId(connection, drawingId);
            foreach (var drawingAttendanceArea in drawingAttendanceAreas.Where(da => da.AttendanceArea != null))
            {
                drawingAttendanceArea.AttendanceArea = attendanceAreasById != null && attendanceAreasById.ContainsKey(drawingAttendanceArea.AttendanceArea.Id) ? attendanceAreasById[drawingAttendanceArea.AttendanceArea.Id] : _attendanceAreaDao.ReadById(connection, drawingAttendanceArea.AttendanceArea.Id);
            }
            items.AddRange(drawingAttendanceAreas);
            return items;
        }

        /// <summary>
        /// Gathers the distinct unit ids from sections with a non-null AlarmSection and reads them
        /// in one call. An empty id list skips the call and returns an empty list.
        /// </summary>
        private List<Unit> GetAlarmSectionUnits(IRaSystemConnection connection, List<DrawingAlarmSection> alarmSecs)
        {
            var alarmSecUnitIds = alarmSecs.Where(a => a.AlarmSection != null).Select(a => a.AlarmSection.CompositeId.UnitId).Distinct().ToList();
            if (!alarmSecUnitIds.Any())
            {
                return new List<Unit>();
            }
            return _unitDao.GetUnitByIds(connection, alarmSecUnitIds);
        }

        /// <summary>
        /// Builds the id list from d.Unit.UnitId, while ReadDrawingItems matches the returned units
        /// on Id. An empty id list returns an empty list without a read.
        /// </summary>
        private List<Unit> GetDoorUnits(IRaSystemConnection connection, List<DrawingDoor> doors)
        {
            var doorUnitIds = doors.Where(d => d.Unit != null).Select(d => d.Unit.UnitId).Distinct().ToList();
            if (!doorUnitIds.Any())
            {
                return new List<Unit>();
            }
            return _unitDao.GetUnitByIds(connection, doorUnitIds);
        }

        /// <summary>
        /// Returns null when the drawing row is missing; otherwise replaces its Items with a full
        /// ReadDrawingItems load with no caches.
        /// </summary>
        public Drawing ReadDrawing(IRaSystemConnection connection, int drawingId)
        {
            var dr = _drawingDao.ReadById(connection, drawingId);
            if (dr == null)
            {
                return null;
            }
            dr.Items = ReadDrawingItems(connection, drawingId);
            return dr;
        }

        /// <summary>
        /// Same row read as ReadDrawing but without the ReadDrawingItems step, so Items is whatever
        /// the drawing data-access object returns.
        /// </summary>
        public Drawing ReadDrawingBackground(IRaSystemConnection connection, int drawingId)
        {
            return _drawingDao.ReadById(connection, drawingId);
        }

        public DrawingItemIcon ReadDrawingItemBackground(IRaSystemConnection connection, int iconId)
        {
            return _drawingItemIconDao.ReadById(connection, iconId);
        }

        // ReSharper disable once InconsistentNaming
        [MethodImpl(MethodImplOptions.Synchronized)]
        public List<Drawing> GetRControlDrawings(IRaSystemConnection connection, int startRow, int pageSize)
        {
            // Runs under MethodImplOptions.Synchronized, so concurrent calls on the same instance
            // take turns. It loads one page of drawings and then reads every item and lookup table
            // once for all drawings, instead of once per drawing, and passes the matching slices
            // to ReadDrawingItems. Reads that still happen per item inside ReadDrawingItems
            // (units, alarm references, unit IO names, cache misses) are not batched here.
            var sw = Stopwatch.StartNew();
            _logger.Debug("start read drawings.");
            // The last argument is passed as true to the paged read; an empty page returns right
            // away, before any of the table reads below.
            var drawings = _drawingDao.ReadWithoutImagesPaging(connection, startRow, pageSize, true);
            _logger.Debug(drawings.Count + " drawings loaded.");
            if (drawings.Count == 0)
            {
                return drawings.ToList();
            }

            // ItemIcon is cleared on every icon before caching, so icons attached to items by this
            // method never carry an ItemIcon value.
            var iconsDb = _drawingItemIconDao.Read(connection);
            foreach (var ico in iconsDb)
                ico.ItemIcon = null; 
            var drawingItemIcons = iconsDb
                                  .ToDictionary(x => x.Id, x => x);      
            
            // These whole-table dictionaries become the by-id caches; ToDictionary throws if any
            // table returns a duplicate Id.
            var attendanceAreasById = _attendanceAreaDao.Read(connection).ToDictionary(x => x.Id, x => x);

            var camerasById = _videoSystemDao.GetAllCameras(connection).ToDictionary(x => x.Id, x => x);

            var alarmAreasById = _alarmAreaDao.Read(connection).ToDictionary(x => x.Id, x => x);

            // Groups every stored item of each kind by its DrawingId. Items of drawings outside
            // the current page are grouped too but never used.
            var drawingAlarmAreas = new Dictionary<int, List<DrawingAlarmArea>>();
            foreach (var alarmArea in _drawingAlarmAreaDao.Read(connection))
            {
                if (!drawingAlarmAreas.ContainsKey(alarmArea.DrawingId))
                {
                    drawingAlarmAreas.Add(alarmArea.DrawingId, new List<DrawingAlarmArea>());
                }

                drawingAlarmAreas[alarmArea.DrawingId].Add(alarmArea);
            }

            var drawingAlarmSections = new Dictionary<int, List<DrawingAlarmSection>>();
            foreach (var alarmSection in _drawingAlarmSectionDao.Read(connection))
            {
                if (!drawingAlarmSections.ContainsKey(alarmSection.DrawingId))
                {
                    drawingAlarmSections.Add(alarmSection.DrawingId, new List<DrawingAlarmSection>());
                }

                drawingAlarmSections[alarmSection.DrawingId].Add(alarmSection);
            }

            var drawingDoors = new Dictionary<int, List<DrawingDoor>>();
            foreach (var door in _drawingDoorDao.Read(connection))
            {
                if (!drawingDoors.ContainsKey(door.DrawingId))
                {
                    drawingDoors.Add(door.DrawingId, new List<DrawingDoor>());
                }

                drawingDoors[door.DrawingId].Add(door);
            }

            var drawingLinkDrawings = new Dictionary<int, List<DrawingLinkDrawing>>();
            foreach (var linkDrawing in _drawingLinkDrawingDao.Read(connection))
            {
                if (!drawingLinkDrawings.ContainsKey(linkDrawing.DrawingId))
                {
                    drawingLinkDrawings.Add(linkDrawing.DrawingId, new List<DrawingLinkDrawing>());
                }

                drawingLinkDrawings[linkDrawing.DrawingId].Add(linkDrawing);
            }

            var drawingCameras = new Dictionary<int, List<DrawingCamera>>();
            foreach (var camera in _drawingCameraDao.Read(connection))
            {
                if (!drawingCameras.ContainsKey(camera.DrawingId))
                {
                    drawingCameras.Add(camera.DrawingId, new List<DrawingCamera>());
                }

                drawingCameras[camera.DrawingId].Add(camera);
            }

            var drawingAttendanceAreas = new Dictionary<int, List<DrawingAttendanceArea>>();
            foreach (var attendanceArea in _drawingAttendanceAreaDao.Read(connection))
            {
                if (!drawingAttendanceAreas.ContainsKey(attendanceArea.DrawingId))
                {
                    drawingAttendanceAreas.Add(attendanceArea.DrawingId, new List<DrawingAttendanceArea>());
                }

                drawingAttendanceAreas[attendanceArea.DrawingId].Add(attendanceArea);
            }

            // Counts drawings plus all items kept on them. For example, 3 drawings holding 5, 0
            // and 2 items give 3 + 7 = 10.
            var loadedObjectCount = drawings.Count;
            // An empty list is added for any drawing with no stored items of a kind. This lets the
            // indexers below succeed, and because the cache is then non-null, ReadDrawingItems
            // does not read that kind again from the database.
            foreach (var drawing in drawings)
            {
                if (!drawingAlarmAreas.ContainsKey(drawing.Id))
                {
                    drawingAlarmAreas.Add(drawing.Id, new List<DrawingAlarmArea>());
                }

                if (!drawingAlarmSections.ContainsKey(drawing.Id))
                {
                    drawingAlarmSections.Add(drawing.Id, new List<DrawingAlarmSection>());
                }

                if (!drawingCameras.ContainsKey(drawing.Id))
                {
                    drawingCameras.Add(drawing.Id, new List<DrawingCamera>());
                }

                if (!drawingDoors.ContainsKey(drawing.Id))
                {
                    drawingDoors.Add(drawing.Id, new List<DrawingDoor>());
                }

                if (!drawingLinkDrawings.ContainsKey(drawing.Id))
                {
                    drawingLinkDrawings.Add(drawing.Id, new List<DrawingLinkDrawing>());
                }

                if (!drawingAttendanceAreas.ContainsKey(drawing.Id))
                {
                    drawingAttendanceAreas.Add(drawing.Id, new List<DrawingAttendanceArea>());
                }
                
                // The lists passed here are changed in place by ReadDrawingItems, so entries it
                // drops are also removed from these dictionaries.
                drawing.Items = ReadDrawingItems(connection,
                    drawing.Id,
                    drawingItemIcons,
                    drawingAlarmAreas[drawing.Id],
                    drawingAlarmSections[drawing.Id],
                    drawingCameras[drawing.Id],
                    drawingDoors[drawing.Id],
                    drawingLinkDrawings[drawing.Id],
                    drawingAttendanceAreas[drawing.Id],
                    attendanceAreasById, 
                    camerasById, 
                    alarmAreasById);
                loadedObjectCount += drawing.Items.Count;
            }

            _logger.Debug($"Number of loaded R-Control objects: {loadedObjectCount}, elapsedMs={sw.ElapsedMilliseconds}");

            // Both returns hand back a new list built from the paged result.
            return drawings.ToList();
        }

        public List<Drawing> ReadDrawings(IRaSystemConnection connection)
        {
            return _drawingDao.Read(connection);
        }

        public List<Drawing> ReadDrawingsWithoutImages(IRaSystemConnection connection)
        {
            return _drawingDao.ReadWithoutImages(connection);
        }

        /// <summary>
        /// Uses the same type dispatch and order as CreateDrawingItem; an unknown type is not saved
        /// and yields null.
        /// </summary>
        public DrawingItem UpdateDrawingItem(IRaSystemConnection connection, DrawingItem drawingItem)
        {
            if (drawingItem is DrawingDoor)
            {
                return _drawingDoorDao.Update(connection, (DrawingDoor)drawingItem);
            }

            if (drawingItem is DrawingCamera)
            {
                return _drawingCameraDao.Update(connection, (DrawingCamera)drawingItem);
            }

            if (drawingItem is DrawingAlarmArea)
            {
                return _drawingAlarmAreaDao.Update(connection, (DrawingAlarmArea)drawingItem);
            }

            if (drawingItem is DrawingAlarmSection)
            {
                return _drawingAlarmSectionDao.Update(connection, (DrawingAlarmSection)drawingItem);
            }

            if (drawingItem is DrawingLinkDrawing)
            {
                return _drawingLinkDrawingDao.Update(connection, (DrawingLinkDrawing)drawingItem);
            }

            if (drawingItem is DrawingAttendanceArea)
            {
                return _drawingAttendanceAreaDao.Update(connection, (DrawingAttendanceArea)drawingItem);
            }

            return null;
        }

        /// <summary>
        /// Uses the same type dispatch; an unknown type deletes nothing and returns false.
        /// </summary>
        public bool DeleteDrawingItem(IRaSystemConnection connection, DrawingItem drawingItem)
        {
            if (drawingItem is DrawingDoor)
            {
                return _drawingDoorDao.Delete(connection, (DrawingDoor)drawingItem);
            }

            if (drawingItem is DrawingCamera)
            {
                return _drawingCameraDao.Delete(connection, (DrawingCamera)drawingItem);
            }

            if (drawingItem is DrawingAlarmArea)
            {
                return _drawingAlarmAreaDao.Delete(connection, (DrawingAlarmArea)drawingItem);
            }

            if (drawingItem is DrawingAlarmSection)
            {
                return _drawingAlarmSectionDao.Delete(connection, (DrawingAlarmSection)drawingItem);
            }

            if (drawingItem is DrawingLinkDrawing)
            {
                return _drawingLinkDrawingDao.Delete(connection, (DrawingLinkDrawing)drawingItem);
            }

            if (drawingItem is DrawingAttendanceArea)
            {
                return _drawingAttendanceAreaDao.Delete(connection, (DrawingAttendanceArea)drawingItem);
            }

            return false;
        }

        /// <summary>
        /// Clears each item table for the drawing one kind after another and returns true whatever
        /// the individual deletes report.
        /// </summary>
        public bool DeleteAllObjectsOnDrawing(IRaSystemConnection connection, Drawing drawing)
        {
            _drawingDoorDao.DeleteByDrawingId(connection, drawing.Id);
            _drawingCameraDao.DeleteByDrawingId(connection, drawing.Id);
            _drawingAlarmSectionDao.DeleteByDrawingId(connection, drawing.Id);
            _drawingLinkDrawingDao.DeleteByDrawingId(connection, drawing.Id);
            _drawingAlarmAreaDao.DeleteByDrawingId(connection, drawing.Id);
            _drawingAttendanceAreaDao.DeleteByDrawingId(connection, drawing.Id);

            return true;
        }

        /// <summary>
        /// Item rows are removed before the drawing row, and only the drawing delete's result is
        /// returned.
        /// </summary>
        public bool DeleteDrawing(IRaSystemConnection connection, Drawing drawing)
        {
            DeleteAllObjectsOnDrawing(connection, drawing);
            return _drawingDao.Delete(connection, drawing.Id);
        }

        /// <summary>
        /// The three sync steps run on the object returned by the DAO update, not on the argument.
        /// Existing items (non-zero Id) are updated first, then new ones are created, then the
        /// stored items are read back and any not matched in Items are deleted.
        /// </summary>
        public Drawing Update(IRaSystemConnection connection, Drawing drawing)
        {
            var drawingResult = _drawingDao.Update(connection, drawing);
            // Each item is saved without checking the returned value.
            UpdateModifiedDrawingItems(connection, drawingResult);
            // The created rows' return values are discarded, so the items in drawingResult.Items
            // keep Id 0 after this step.
            CreateNewDrawingItems(connection, drawingResult);
            // Must run last: it reads back every stored item, including the ones created just
            // above, and compares them with drawingResult.Items.
            DeleteRemovedDrawingItems(connection, drawingResult);
            return drawingResult;
        }

        public Drawing UpdateShowInRControl(IRaSystemConnection connection, Drawing drawing)
        {
            return _drawingDao.UpdateShowInRControl(connection, drawing);
        }

        private void UpdateModifiedDrawingItems(IRaSystemConnection connection, Drawing drawing)
        {
            foreach (var drawingItem in drawing.Items.Where(ExistsInDatabase))
            {
                UpdateDrawingItem(connection, drawingItem);
            }
        }

        /// <summary>
        /// Sets each new item's DrawingId to the saved drawing's Id before inserting it.
        /// </summary>
        private void CreateNewDrawingItems(IRaSystemConnection connection, Drawing drawing)
        {
            foreach (var drawingItem in drawing.Items.Where(x => !ExistsInDatabase(x)))
            {
                drawingItem.DrawingId = drawing.Id;
                CreateDrawingItem(connection, drawingItem);
            }
        }

        private void DeleteRemovedDrawingItems(IRaSystemConnection connection, Drawing drawing)
        {
            // Reads the stored items through ReadDrawingItems, so stored entries whose target
            // cannot be read are filtered out before the comparison and are not deleted here.
            var itemsForCurrentDrawing = ReadDrawingItems(connection, drawing.Id);

            // DrawingItemComparer decides which stored items count as still present in the
            // drawing's Items; each unmatched stored item goes through DeleteDrawingItem's type
            // dispatch.
            foreach (var drawingItem in itemsForCurrentDrawing.Except(drawing.Items, new DrawingItemComparer()))
            {
                DeleteDrawingItem(connection, drawingItem);
            }
        }

        /// <summary>
        /// Zero marks an item that has never been stored; any other Id counts as existing, whether
        /// or not a row with that Id is still there.
        /// </summary>
        private static bool ExistsInDatabase(DrawingItem x)
        {
            return x.Id != 0; //Id is from Database
        }

        public Drawing Create(IRaSystemConnection connection, Drawing drawing)
        {
            return _drawingDao.Create(connection, drawing);
        }


        /// <summary>
        /// Relation reads and writes go straight to the relation data-access object; only Create
        /// and Update validate first.
        /// </summary>
        public List<DrawingUnitRelation> ReadUnitRelations(IRaSystemConnection connection)
        {
            return _relationDao.Read(connection);
        }

        public DrawingUnitRelation ReadUnitRelationById(IRaSystemConnection connection, int drawingUnitRelationId)
        {
            return _relationDao.ReadById(connection, drawingUnitRelationId);
        }

        /// <summary>
        /// Reads every relation and filters by drawing in memory.
        /// </summary>
        public List<DrawingUnitRelation> ReadUnitRelationsByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return _relationDao.Read(connection).Where(relation => relation.DrawingId == drawingId).ToList();
        }
        
        public void DeleteUnitRelations(IRaSystemConnection connection)
        {
            _relationDao.Delete(connection);
        }
        
        public void DeleteUnitRelation(IRaSystemConnection connection, int drawingUnitRelationId)
        {
            _relationDao.DeleteById(connection, drawingUnitRelationId);
        }
        
        /// <summary>
        /// Validate runs before the write, so a relation that fails validation is not sent to the
        /// data-access object.
        /// </summary>
        public DrawingUnitRelation UpdateUnitRelation(IRaSystemConnection connection, DrawingUnitRelation relationToSet)
        {
            relationToSet.Validate();
            return _relationDao.Update(connection, relationToSet);
        }
        
        public DrawingUnitRelation CreateUnitRelation(IRaSystemConnection connection, DrawingUnitRelation relationToSet)
        {
            relationToSet.Validate();
            return _relationDao.Create(connection, relationToSet);
        }

        /// <summary>
        /// Keeps a unit to at most one default drawing and at most one evacuation plan. When the
        /// updated relation sets either flag, the same flag is cleared on every other relation for
        /// that unit. Example: relations A and B for unit 7 both marked default, B also an
        /// evacuation plan, and updated relation C for unit 7 marked default only; A and B lose
        /// default and B stays an evacuation plan.
        /// </summary>
        public void MakePropertiesUniqueForUnit(IRaSystemConnection connection, DrawingUnitRelation updatedRelation)
        {
            // With neither flag set there is nothing to clear, so no relations are read.
            if (!updatedRelation.IsDefaultDrawing && !updatedRelation.IsEvacuationPlan)
            {
                return;
            }

            var drawingUnitRelations = ReadUnitRelations(connection);

            foreach (var drawingUnitRelation in drawingUnitRelations)
            {
                var save = false;
                // The updated relation is recognised by Id and left out, so its own flags stay as
                // they are.
                if (!drawingUnitRelation.Id.Equals(updatedRelation.Id))
                {
                    if (drawingUnitRelation.UnitId == updatedRelation.UnitId)
                    {
                        if (updatedRelation.IsDefaultDrawing)
                        {
                            if (drawingUnitRelation.IsDefaultDrawing)
                            {
                                drawingUnitRelation.IsDefaultDrawing = false;
                                save = true;
                            }
                        }
                        if (updatedRelation.IsEvacuationPlan)
                        {
                            if (drawingUnitRelation.IsEvacuationPlan)
                            {
                                drawingUnitRelation.IsEvacuationPlan = false;
                                save = true;
                            }
                        }
                        // Only relations that actually changed are saved, and each save goes
                        // through UpdateUnitRelation's validation.
                        if (save)
                        {
                            UpdateUnitRelation(connection, drawingUnitRelation);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads every link item and keeps those whose ReferencedDrawing is the given drawing, then
        /// loads the drawing each link sits on. There is no de-duplication, so a drawing holding
        /// two such links appears twice.
        /// </summary>
        public List<Drawing> FindDrawingsWithLinksToDrawing(IRaSystemConnection connection, Drawing drawing)
        {
            var drawings = new List<Drawing>();
            foreach (var drawingLink in _drawingLinkDrawingDao.Read(connection)
                    .Where(drawingLink => drawingLink.ReferencedDrawing.Id == drawing.Id))
            {
                var dr = _drawingDao.ReadById(connection, drawingLink.DrawingId);
                if (dr != null)
                {
                    // The returned drawings are trimmed: BackgroundImage is set to null and Items
                    // is emptied, so only the drawing row fields remain.
                    dr.BackgroundImage = null;
                    dr.Items.Clear();
                    drawings.Add(dr);
                }
            }
            return drawings;
        }
    }
}
