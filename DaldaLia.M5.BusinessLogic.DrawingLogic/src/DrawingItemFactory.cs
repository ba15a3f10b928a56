/*
 * Turns a business object chosen for a drawing into a new drawing item of the matching kind,
 * filled with default settings. CreateDrawingItem tests the object's runtime type in a fixed order
 * and hands it to one private builder. Units become door items only when IsDoor accepts their unit
 * type, and anything unmatched yields null after a debug log. Builders that need icons fetch them
 * through the shared DrawingItemIconFacade using the caller's connection, while area-shaped items
 * get a fresh 60 by 60 square outline. Linking a drawing to the drawing it is being placed on
 * throws an ApplicationException with translated text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using SystemResources;
using AlarmArea = DaldaLia.M5.BusinessObjects.AlarmArea;
using AttendanceArea = DaldaLia.M5.BusinessObjects.AttendanceArea;
using Camera = DaldaLia.M5.BusinessObjects.Video.Camera;
using Unit = DaldaLia.M5.BusinessObjects.Unit;

namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
    public class DrawingItemFactory
    {
        private readonly ILogger _logger;
        private readonly DrawingItemIconFacade _itemIconFacade;
        private readonly ILanguageService _languageService;

        /// <summary>
        /// Keeps the collaborators exactly as passed. The icon facade caches the icons it reads, so
        /// every item built by this factory draws on that one cached list.
        /// </summary>
        public DrawingItemFactory(ILogger logger, DrawingItemIconFacade itemIconFacade, ILanguageService languageService)
        {
            _logger = logger;
            _itemIconFacade = itemIconFacade;
            _languageService = languageService;
        }

        /// <summary>
        /// The first matching type check wins. The connection is used only by the builders that
        /// look up icons (alarm section, camera, door), and targetDrawingId is used only for
        /// drawing links. Callers must handle a null result for unsupported objects.
        /// </summary>
        public DrawingItem CreateDrawingItem(IRaSystemConnection connection, long targetDrawingId, BusinessObject businessObject)
        {
            // A null businessObject interpolates as empty text here, then fails every "is" test
            // below and ends in the null return.
            _logger.Debug($"Trying to create drawing item from business object '{businessObject}'");
            if (businessObject is AlarmArea)
            {
                return CreateAlarmAreaDrawingItem(businessObject as AlarmArea);
            }

            if (businessObject is AlarmSection)
            {
                return CreateAlarmSectionDrawingItem(businessObject as AlarmSection, connection);
            }

            if (businessObject is AttendanceArea)
            {
                return CreateAttendanceAreaDrawingItem(businessObject as AttendanceArea);
            }

            if (businessObject is Camera)
            {
                return CreateCameraDrawingItem(businessObject as Camera, connection);
            }

            // A unit whose type IsDoor rejects does not return here; it falls through to the
            // Drawing check and normally ends as null.
            if (businessObject is Unit && IsDoor(businessObject as Unit))
            {
                return CreateDoorDrawingItem(businessObject as Unit, connection);
            }

            if (businessObject is Drawing)
            {
                return CreateLinkToDrawingDrawingItem(businessObject as Drawing, targetDrawingId);
            }

            // Reached for every type not tested above, including units that are not doors.
            _logger.Debug("Could not create a drawing item from the specified business object");
            return null;
        }

        /// <summary>
        /// Needs no connection because an alarm area has no icon. Every operation permission starts
        /// false and only the name is shown, so rights must be granted explicitly after placement.
        /// </summary>
        private DrawingItem CreateAlarmAreaDrawingItem(AlarmArea alarmArea)
        {
            _logger.Debug("Alarm area drawing item created from business object");

            return new DrawingAlarmArea
            {
                AlarmArea = alarmArea,
                AreaCorners = CreateDefaultPolygonArea(),
                AllowTurnAlarmOn = new BoolProperty(false),
                AllowTurnAlarmOff = new BoolProperty(false),
                AllowResetAlarmAreas = new BoolProperty(false),
                AllowResetAlarmSections = new BoolProperty(false),
                AllowSwitchToNormalOperationMode = new BoolProperty(false),
                AllowSwitchToNormalOrWalkTestOperationMode = new BoolProperty(false),
                AllowSwitchToNormalOrServiceOperationMode = new BoolProperty(false),
                AllowSilenceAllSirens = new BoolProperty(false),
                AllowSilenceIndoorOutdoorSirens = new BoolProperty(false),
                AllowSilenceFireAlarmSirens = new BoolProperty(false),
                AllowTurnEntrenceSignalOn = new BoolProperty(false),
                AllowTurnEntrenceSignalOff = new BoolProperty(false),
                ShowNameOnDrawing = new BoolProperty(true),
            };
        }

        /// <summary>
        /// Chooses an icon from the section's IconId, then builds a section item with all section
        /// permissions off and both name and alarm address shown.
        /// </summary>
        private DrawingItem CreateAlarmSectionDrawingItem(AlarmSection alarmSection, IRaSystemConnection connection)
        {
            _logger.Debug("Alarm section drawing item created from business object");

            DrawingStandardIcon iconName;
            // IconId values 1 to 6 map to specific area icons. Any other value, including 0 and
            // negatives, maps to DefaultAlarmSectionIcon. For example, IconId 4 requests RadioArea
            // and IconId 9 requests the default.
            switch (alarmSection.IconId)
            {
                case 1:
                    iconName = DrawingStandardIcon.LookArea;
                    break;
                case 2:
                    iconName = DrawingStandardIcon.MiddleArea;
                    break;
                case 3:
                    iconName = DrawingStandardIcon.OutdoorArea;
                    break;
                case 4:
                    iconName = DrawingStandardIcon.RadioArea;
                    break;
                case 5:
                    iconName = DrawingStandardIcon.RearArea;
                    break;
                case 6:
                    iconName = DrawingStandardIcon.WalkArea;
                    break;
                default:
                    iconName = DrawingStandardIcon.DefaultAlarmSectionIcon;
                    break;
            }

            // For IconId 0 the facade's default alarm section accessor is called, which asks
            // GetStandardIcon for DefaultAlarmSectionIcon. That is the same icon the switch picked
            // for unknown ids, so both routes converge. If the named icon is absent, the facade's
            // fallback chain still supplies some icon.
            var drawingItemIcon = alarmSection.IconId == 0
                ? _itemIconFacade.GetDefaultAlarmSectionIcon(connection)
                : _itemIconFacade.GetStandardIcon(connection, iconName);

            // Icon size starts at 100 and the direction at a default AngleProperty, the same
            // starting values the camera and door builders use.
            return new DrawingAlarmSection
            {
                AllowIncludeSection = new BoolProperty(false),
                AllowOmitSectionPermanently = new BoolProperty(false),
                AllowOmitSectionResuming = new BoolProperty(false),
                AllowOmitSectionUntilAlarmOn = new BoolProperty(false),
                AllowOmitSectionUntilNextAlarmOn = new BoolProperty(false),
                AllowResetSectionAfterAlarm = new BoolProperty(false),
                IconDirection = new AngleProperty(),
                IconSize = new DrawingItemIconSizeProperty(100),
                AlarmSectionIcon = new DrawingItemIconProperty(drawingItemIcon),
                AlarmSection = alarmSection,
                ShowNameOnDrawing = new BoolProperty(true),
                ShowAlarmAddressOnDrawing = new BoolProperty(true),
            };
        }

        /// <summary>
        /// Like the alarm area, this has no icon, so it needs no connection. It uses the default
        /// square outline with every counter, reset and anti-passback permission off.
        /// </summary>
        private DrawingItem CreateAttendanceAreaDrawingItem(AttendanceArea attendanceArea)
        {
            _logger.Debug("Attendance area drawing item created from business object");
            return new DrawingAttendanceArea
            {
                AttendanceArea = attendanceArea,
                AreaCorners = CreateDefaultPolygonArea(),
                ShowNameOnDrawing = new BoolProperty(true),
                AllowAdjustCounter = new BoolProperty(false),
                AllowResetArea = new BoolProperty(false),
                AllowResetCard = new BoolProperty(false),
                AllowStopAntiPassback = new BoolProperty(false),
                AllowStopCounter = new BoolProperty(false)
            };
        }

        /// <summary>
        /// The camera icon comes from the facade's standard camera icon. The item starts showing
        /// both its name and its index.
        /// </summary>
        private DrawingItem CreateCameraDrawingItem(Camera camera, IRaSystemConnection connection)
        {
            _logger.Debug("Camera drawing item created from business object");
            var cameraIcon = new DrawingItemIconProperty(_itemIconFacade.GetDefaultCameraIcon(connection));
            return new DrawingCamera
            {
                Camera = camera,
                CameraDirection = new AngleProperty(),
                CameraIcon = cameraIcon,
                IconSize = new DrawingItemIconSizeProperty(100),
                ShowNameOnDrawing = new BoolProperty(true),
                ShowIndexOnDrawing = new BoolProperty(true),
            };
        }

        /// <summary>
        /// Two icon lookups run before the item is built. Because the facade caches its list, only
        /// the first lookup on a fresh facade reads from the data access layer.
        /// </summary>
        private DrawingItem CreateDoorDrawingItem(Unit unit, IRaSystemConnection connection)
        {
            _logger.Debug("Door drawing item created from business object");
            var doorOpenedIcon = _itemIconFacade.GetDefaultDoorOpenIcon(connection);
            var doorClosedIcon = _itemIconFacade.GetDefaultDoorClosedIcon(connection);

            return new DrawingDoor
            {
                Unit = unit,
                AllowBlockDoor = new BoolWithTimeSpanProperty(false, 10, false, 0),
                AllowDoorOpenType1 = new BoolWithAccessLevelProperty(false, 0),
                AllowDoorOpenType2 = new BoolWithAccessLevelProperty(false, 0),
                AllowLockDoorAsCode = new BoolWithAccessLevelProperty(false, 0),
                AllowSetCardAndPinOnDoor = new BoolWithTimeSpanProperty(false, 10, false, 0),
                AllowSetCardOnlyOnDoor = new BoolWithTimeSpanProperty(false, 10, false, 0),
                AllowSetPinOnlyOnDoor = new BoolWithTimeSpanProperty(false, 10, false, 0),
                AllowUnlockDoor = new BoolWithTimeSpanProperty(false, 10, false, 0),
                AllowUnlockDoorAsTimeCode = new BoolWithTimeSpanProperty(false, 10, false, 0),
                OpenedIcon = new DrawingItemIconProperty(doorOpenedIcon),
                ClosedIcon = new DrawingItemIconProperty(doorClosedIcon),
                IconSize = new DrawingItemIconSizeProperty(100),
                ShowNameOnDrawing = new BoolProperty(true),
                ShowPosOnDrawing = new BoolProperty(true),
            };
        }

        /// <summary>
        /// Works as an exclusion list: every unit type named below is not a door, and any other
        /// value, including ones not listed, counts as a door. For example, an AccessControlUnit
        /// returns false, so CreateDrawingItem does not build a door for it.
        /// </summary>
        private static bool IsDoor(Unit unit)
        {
            switch (unit.Type)
            {
                case SystemResources.Unit.UnitType.AccessControlUnit:
                case SystemResources.Unit.UnitType.AccessControlUnitWithCardReaders:
                case SystemResources.Unit.UnitType.AlarmCommunicationCenter:
                case SystemResources.Unit.UnitType.AutomaticPersonRecognition:
                case SystemResources.Unit.UnitType.AutomaticPersonRecognitionWithoutCamera:
                case SystemResources.Unit.UnitType.AndNetworkUnitWithVideo:
                case SystemResources.Unit.UnitType.AndNetworkUnit:
                case SystemResources.Unit.UnitType.AndNetworkUnitWithCamera:
                case SystemResources.Unit.UnitType.AndNetworkUnitWithCard:
                case SystemResources.Unit.UnitType.CombUnit:
                case SystemResources.Unit.UnitType.NoUnitType:
                case SystemResources.Unit.UnitType.Other:
                case SystemResources.Unit.UnitType.VirtualUnit:
                case SystemResources.Unit.UnitType.XtraLogicUnit:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Each value is a text key passed to the language service to obtain a localized message.
        /// </summary>
        private enum TextTranslations
        {
            UnableToAddObjectToDrawing = 59450,
            DrawingCantLinkToItself = 59451
        }

        /// <summary>
        /// Refuses a link from a drawing to itself. For example, adding drawing 12 to drawing 12
        /// throws before anything is logged or built, while adding drawing 12 to drawing 15
        /// succeeds.
        /// </summary>
        private DrawingItem CreateLinkToDrawingDrawingItem(Drawing drawing, long targetDrawingId)
        {
            if (drawing.Id == targetDrawingId)
            {
                throw new ApplicationException(_languageService.GetText(TextTranslations.DrawingCantLinkToItself));
            }

            _logger.Debug("Link to drawing drawing item created from business object");
            // The link is a clickable area using the default square outline. Alarms do not
            // continue through the link unless this is later enabled.
            return new DrawingLinkDrawing
            {
                ReferencedDrawing = drawing,
                AreaCorners = CreateDefaultPolygonArea(),
                ShowNameOnDrawing = new BoolProperty(true),
                AllowAlarmToContinueInLinksToDrawing = new BoolProperty(false)
            };
        }

        /// <summary>
        /// Returns a new list on each call, so moving one item's corners never moves another
        /// item's. The corners trace a 60 by 60 square from the origin.
        /// </summary>
        private static List<Point> CreateDefaultPolygonArea()
        {
            return new List<Point>
            {
                new Point(0, 0),
                new Point(60, 0),
                new Point(60, 60),
                new Point(0, 60),
            };
        }
    }
}
