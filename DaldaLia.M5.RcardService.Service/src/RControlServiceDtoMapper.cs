/*
 * Converts drawing business objects into transfer objects by copying their fields one by one into
 * new objects. ToDataTransferObjects is the only public entry point. For each drawing it copies
 * the header fields, then sends each drawing item by its runtime type to one of six private Create
 * methods. Those methods share helpers for icons, icon sizes, units, corner points and flag
 * properties. No state is kept between calls, and items whose mapping throws are dropped silently,
 * while an item of an unhandled type aborts the whole conversion.
 */
namespace DaldaLia.M5.RcardService.Service
{
  #region usings

  using System;
  using System.Collections.Generic;
  using System.Windows;
  using DataTransferObjects;
  using DataTransferObjects.Drawing;
  using DataTransferObjects.VideoSystems;

  using BusinessObjects;
  using BusinessObjects.Drawings;

  #endregion

  /// <summary>
  /// This class is part of the <see cref="IRControlService"/>.
  /// It provides methods to convert business objects into data transfer objects.
  /// </summary>
  public static class RControlServiceDtoMapper
  {
    /// <summary>
    /// creates the data transfer object.
    /// </summary>
    /// <param name="drawings">The drawings.</param>
    /// <returns></returns>
    /// <exception cref="System.NotImplementedException">Drawing item model not found!</exception>
    public static List<DrawingTransferObject> ToDataTransferObjects(IEnumerable<Drawing> drawings)
    {
      // Holds one entry per input drawing, in input order. An empty sequence gives an empty list,
      // while a null sequence makes the foreach below throw NullReferenceException.
      List<DrawingTransferObject> transferObjects = new List<DrawingTransferObject>();

      foreach (Drawing drawing in drawings)
      {
        // Only the drawing's own header fields are copied here. Items is assigned after the item
        // loop, so this object is incomplete until then.
        DrawingTransferObject drawingTransferObject = new DrawingTransferObject
          {
            Description = drawing.Description,
            Name = drawing.Name,
            Id = drawing.Id,
            ParentModelId = drawing.ParentModelId,
            OperationalModeRequiresPassword = drawing.OperationalModeRequiresPassword,
            ShowInRcontrol = drawing.ShowInRcontrol,
            ZoomLevel = drawing.ZoomLevel,
            ChangedTimeStamp = drawing.ChangedTimeStamp,
          };

        // Collects the mapped items of the current drawing. It is rebuilt for each drawing and
        // turned into an array once the loop ends.
        List<DrawingItemTransferObject> transferObjectItems = new List<DrawingItemTransferObject>();
        // Enumerating drawing.Items happens outside the try block, so a null Items collection is
        // not swallowed and stops the whole conversion with an exception.
        foreach (DrawingItem item in drawing.Items)
        {
          // Stays null unless one of the type checks matches. The null check after the try relies
          // on this to detect an item of an unknown type.
          DrawingItemTransferObject transferObjectItem = null;
          // The checks run top to bottom and the first match wins, so an item whose type satisfies
          // more than one check is mapped by the earliest branch. Any exception thrown inside a
          // Create method, such as a NullReferenceException from a missing nested object, is
          // caught, and the item is left out instead of failing the drawing.
          try
          {
            if (item is DrawingAlarmArea)
            {
              transferObjectItem = CreateAlarmArea(item as DrawingAlarmArea); // maps from DrawingAlarmArea to DrawingAlarmAreaTransferObject
            }
            else if (item is DrawingAlarmSection)
            {
              transferObjectItem = CreateAlarmSection(item as DrawingAlarmSection);
            }
            else if (item is DrawingDoor)
            {
              transferObjectItem = CreateDoor(item as DrawingDoor);
            }
            else if (item is DrawingLinkDrawing)
            {
              transferObjectItem = CreateLink(item as DrawingLinkDrawing);
            }
            else if (item is DrawingAttendanceArea)
            {
              transferObjectItem = CreateAttendanceArea(item as DrawingAttendanceArea);
            }
            else if (item is DrawingCamera)
            {
              transferObjectItem = CreateCamera(item as DrawingCamera);
            }
          }
          catch (Exception)
          {
            // if something is wrong lets ignore
            continue;
          }

          // Reached only when no exception occurred, so null here means the item matched none of
          // the six types. Unlike a failing item, this case is not skipped: it throws out of the
          // whole call, and the drawings mapped so far are discarded with the local list.
          if (transferObjectItem == null)
          {
            throw new NotImplementedException("Drawing item model not found!");
          }

          // Items keep the order of drawing.Items, minus any that were skipped.
          transferObjectItems.Add(transferObjectItem);
        }

        // A drawing with no items, or with every item skipped, gets an empty array rather than
        // null.
        drawingTransferObject.Items = transferObjectItems.ToArray();
        transferObjects.Add(drawingTransferObject);
      }

      // Returns a new list owned by the caller. No mapped object is cached or reused across calls.
      return transferObjects;
    }

    /// <summary>
    /// Create a AlarmArea object
    /// </summary>
    /// <param name="daa">The daa.</param>
    /// <returns></returns>
    private static DrawingAlarmAreaTransferObject CreateAlarmArea(DrawingAlarmArea daa)
    {
      // Copies the linked alarm area and all of its permission flags. CreateUnit accepts a null
      // UnitLite and leaves UnitLite null, but a null AlarmArea or AreaCorners throws here, and
      // the caller then drops the item. Flags go through CreateBoolPropertyTransferObject, so a
      // missing flag becomes a default object. If LabelX and LabelY are floating values, the int
      // casts truncate toward zero, so 12.7 becomes 12 and -1.5 becomes -1.
      var alarmArea = new DrawingAlarmAreaTransferObject()
      {
        AlarmArea = new AlarmAreaTransferObject()
        {
          CentralUnitConnectionId = daa.AlarmArea.CentralUnitConnectionId,
          ChangedTimeStamp = daa.AlarmArea.ChangedTimeStamp,
          Id = daa.AlarmArea.Id,
          Name = daa.AlarmArea.Name,
          Name2 = daa.AlarmArea.Name2,
          UnitId = daa.AlarmArea.UnitId,
          UnitLite = CreateUnit(daa.AlarmArea.UnitLite),
        },
        AllowResetAlarmAreas = CreateBoolPropertyTransferObject(daa.AllowResetAlarmAreas),
        AllowResetAlarmSections = CreateBoolPropertyTransferObject(daa.AllowResetAlarmSections),
        AllowSilenceAllSirens = CreateBoolPropertyTransferObject(daa.AllowSilenceAllSirens),
        AllowSilenceFireAlarmSirens = CreateBoolPropertyTransferObject(daa.AllowSilenceFireAlarmSirens),
        AllowSilenceIndoorOutdoorSirens = CreateBoolPropertyTransferObject(daa.AllowSilenceIndoorOutdoorSirens),
        AllowSwitchToNormalOperationMode = CreateBoolPropertyTransferObject(daa.AllowSwitchToNormalOperationMode),
        AllowSwitchToNormalOrServiceOperationMode = CreateBoolPropertyTransferObject(daa.AllowSwitchToNormalOrServiceOperationMode),
        AllowSwitchToNormalOrWalkTestOperationMode = CreateBoolPropertyTransferObject(daa.AllowSwitchToNormalOrWalkTestOperationMode),
        AllowTurnAlarmOff = CreateBoolPropertyTransferObject(daa.AllowTurnAlarmOff),
        AllowTurnAlarmOn = CreateBoolPropertyTransferObject(daa.AllowTurnAlarmOn),
        AllowTurnEntrenceSignalOff = CreateBoolPropertyTransferObject(daa.AllowTurnEntrenceSignalOff),
        AllowTurnEntrenceSignalOn = CreateBoolPropertyTransferObject(daa.AllowTurnEntrenceSignalOn),
        AreaCorners = ToPoints(daa.AreaCorners),
        ChangedTimeStamp = daa.ChangedTimeStamp,
        Description = daa.Description,
        DrawingId = daa.DrawingId,
        Id = daa.Id,
        LabelX = (int)daa.LabelX,
        LabelY = (int)daa.LabelY,
        Name = daa.Name,
        ShowNameOnDrawing = CreateBoolPropertyTransferObject(daa.ShowNameOnDrawing),
        X = daa.LocationOnDrawing.X,
        Y = daa.LocationOnDrawing.Y,
      };

      return alarmArea;
    }

    /// <summary>
    /// Create a AlarmsSection object 
    /// </summary>
    /// <param name="das">The das.</param>
    /// <returns></returns>
    private static DrawingAlarmSectionTransferObject CreateAlarmSection(DrawingAlarmSection das)
    {
      // Builds a nested copy of the alarm section, including its composite key, together with the
      // icon, icon direction and size settings. AlarmSection, CompositeId, AlarmSectionIcon, its
      // Icon, IconDirection and IconSize are all dereferenced without null checks. If any of them
      // is null, the code throws and the caller drops this item.
      var alarmSection = new DrawingAlarmSectionTransferObject
      {
        AlarmSection = new AlarmSectionTransferObject
        {
          AlarmAddress = das.AlarmSection.AlarmAddress,
          ChangedTimeStamp = das.AlarmSection.ChangedTimeStamp,
          CentralUnitConnectionId = das.AlarmSection.CentralUnitConnectionId,
          CompositeId = new AlarmSectionCompositeIdTransferObject
          {
            AlarmAreaId = das.AlarmSection.CompositeId.AlarmAreaId,
            ChangedTimeStamp = das.AlarmSection.CompositeId.ChangedTimeStamp,
            InputOrOutput = das.AlarmSection.CompositeId.InputOrOutput,
            UnitId = das.AlarmSection.CompositeId.UnitId,
            UnitInputOutputNumber = das.AlarmSection.CompositeId.UnitInputOutputNumber,
          },
          IconId = das.AlarmSection.IconId,
          InputPortNumber = das.AlarmSection.InputPortNumber,
          IsVirtualConnection = das.AlarmSection.IsVirtualConnection,
          Name = das.AlarmSection.Name,
          TypeName = das.AlarmSection.TypeName,
          UnitId = das.AlarmSection.UnitId,
          UnitName = das.AlarmSection.UnitName,
          UnitPosition = das.AlarmSection.UnitPosition,
        },
        AlarmSectionIcon = new DrawingItemIconPropertyTransferObject
        {
          ChangedTimeStamp = das.AlarmSectionIcon.ChangedTimeStamp,
          Icon = CreateIconProperty(das.AlarmSectionIcon.Icon),
          IsUserAllowedToChangeIcon = das.AlarmSectionIcon.IsUserAllowedToChangeIcon,
        },
        AllowIncludeSection = CreateBoolPropertyTransferObject(das.AllowIncludeSection),
        AllowOmitSectionPermanently = CreateBoolPropertyTransferObject(das.AllowOmitSectionPermanently),
        AllowOmitSectionResuming = CreateBoolPropertyTransferObject(das.AllowOmitSectionResuming),
        AllowOmitSectionUntilAlarmOn = CreateBoolPropertyTransferObject(das.AllowOmitSectionUntilAlarmOn),
        AllowOmitSectionUntilNextAlarmOn = CreateBoolPropertyTransferObject(das.AllowOmitSectionUntilNextAlarmOn),
        AllowResetSectionAfterAlarm = CreateBoolPropertyTransferObject(das.AllowResetSectionAfterAlarm),
        ChangedTimeStamp = das.ChangedTimeStamp,
        Description = das.Description,
        DrawingId = das.DrawingId,
        IconDirection = new AnglePropertyTransferObject
        {
          Angle = das.IconDirection.Angle,
          ChangedTimeStamp = das.IconDirection.ChangedTimeStamp,
        },
        IconSize = CreateIconSize(das.IconSize),
        Id = das.Id,
        Name = das.Name,
        ShowAlarmAddressOnDrawing = CreateBoolPropertyTransferObject(das.ShowAlarmAddressOnDrawing),
        ShowNameOnDrawing = CreateBoolPropertyTransferObject(das.ShowNameOnDrawing),
        X = das.LocationOnDrawing.X,
        Y = das.LocationOnDrawing.Y,
      };

      return alarmSection;
    }

    /// <summary>
    /// Create a Doors object
    /// </summary>
    /// <param name="door">The door.</param>
    /// <returns></returns>
    private static DrawingDoorTransferObject CreateDoor(DrawingDoor door)
    {
      // Six door permissions go through the time-span helper and carry TimeSpan,
      // UserCanShortenTimeSpan and an access level; the rest use the plain flag helper. The unit
      // is copied inline rather than through CreateUnit. As a result, a null door.Unit throws and
      // the door is dropped, where CreateUnit would have returned null. Both icons and IconSize
      // must be present for the same reason.
      var doorTransferObject = new DrawingDoorTransferObject
                 {
                   AllowBlockDoor = CreateBoolWithTimeSpanPropertyTransferObject(door.AllowBlockDoor),
                   AllowDoorOpenType1 = CreateBoolPropertyTransferObject(door.AllowDoorOpenType1),
                   AllowDoorOpenType2 = CreateBoolPropertyTransferObject(door.AllowDoorOpenType2),
                   AllowSetCardAndPinOnDoor = CreateBoolWithTimeSpanPropertyTransferObject(door.AllowSetCardAndPinOnDoor),
                   AllowLockDoorAsCode = CreateBoolPropertyTransferObject(door.AllowLockDoorAsCode),
                   AllowSetCardOnlyOnDoor = CreateBoolWithTimeSpanPropertyTransferObject(door.AllowSetCardOnlyOnDoor),
                   AllowSetPinOnlyOnDoor = CreateBoolWithTimeSpanPropertyTransferObject(door.AllowSetPinOnlyOnDoor),
                   AllowUnlockDoor = CreateBoolWithTimeSpanPropertyTransferObject(door.AllowUnlockDoor),
                   AllowUnlockDoorAsTimeCode = CreateBoolWithTimeSpanPropertyTransferObject(door.AllowUnlockDoorAsTimeCode),
                   ChangedTimeStamp = door.ChangedTimeStamp,
                   Name = door.Name,
                   ClosedICon = new DrawingItemIconPropertyTransferObject
                                  {
                                    ChangedTimeStamp = door.ClosedIcon.ChangedTimeStamp,
                                    Icon = CreateIconProperty(door.ClosedIcon.Icon),
                                    IsUserAllowedToChangeIcon = door.ClosedIcon.IsUserAllowedToChangeIcon,
                                  },
                   OpenedIcon = new DrawingItemIconPropertyTransferObject
                                  {
                                    ChangedTimeStamp = door.OpenedIcon.ChangedTimeStamp,
                                    Icon = CreateIconProperty(door.OpenedIcon.Icon),
                                    IsUserAllowedToChangeIcon = door.OpenedIcon.IsUserAllowedToChangeIcon,
                                  },
                   Description = door.Description,
                   DrawingId = door.DrawingId,
                   IconSize = CreateIconSize(door.IconSize),
                   Id = door.Id,
                   ShowNameOnDrawing = CreateBoolPropertyTransferObject(door.ShowNameOnDrawing),
                   ShowPosOnDrawing = CreateBoolPropertyTransferObject(door.ShowPosOnDrawing),
                   Unit = new UnitLiteTransferObject
                            {
                              ChangedTimeStamp = door.Unit.ChangedTimeStamp,
                              Id = door.Unit.Id,
                              Name = door.Unit.Name,
                              Position = door.Unit.Position,
                              Type = door.Unit.Type,
                              UnitId = door.Unit.UnitId,
                              CentralUnitConnectionId = door.Unit.CentralUnitConnectionId,
                            },
                   X = door.LocationOnDrawing.X,
                   Y = door.LocationOnDrawing.Y,
                 };
      return doorTransferObject;
    }

    /// <summary>
    /// Create a Drawings object
    /// </summary>
    /// <param name="link">The link.</param>
    /// <returns></returns>
    private static DrawingLinkToDrawingTransferObject CreateLink(DrawingLinkDrawing link)
    {
      // Maps a link to another drawing. ReferencedDrawing is copied as a header only: its Items
      // are left unassigned and it is not passed through ToDataTransferObjects. Linked drawings
      // are therefore not followed recursively, and links that point back to each other cannot
      // loop. A null ReferencedDrawing throws, and the caller drops the link.
      var linkTransferObject = new DrawingLinkToDrawingTransferObject
                 {
                   AllowAlarmToContinueInLinksToDrawing = CreateBoolPropertyTransferObject(link.AllowAlarmToContinueInLinksToDrawing),
                   AreaCorners = ToPoints(link.AreaCorners),
                   ChangedTimeStamp = link.ChangedTimeStamp,
                   Description = link.Description,
                   DrawingId = link.DrawingId,
                   Id = link.Id,
                   Name = link.Name,
                   LabelX = (int)link.LabelX,
                   LabelY = (int)link.LabelY,
                   ReferencedDrawing = new DrawingTransferObject
                                         {
                       ChangedTimeStamp = link.ReferencedDrawing.ChangedTimeStamp,
                       Description = link.ReferencedDrawing.Description,
                       Id = link.ReferencedDrawing.Id,
                       Name = link.ReferencedDrawing.Name,
                       OperationalModeRequiresPassword = link.ReferencedDrawing.OperationalModeRequiresPassword,
                       ParentModelId = link.ReferencedDrawing.ParentModelId,
                       ShowInRcontrol = link.ReferencedDrawing.ShowInRcontrol,
                       ZoomLevel = link.ReferencedDrawing.ZoomLevel,
                                         },
                   ShowNameOnDrawing = CreateBoolPropertyTransferObject(link.ShowNameOnDrawing),
                   X = link.LocationOnDrawing.X,
                   Y = link.LocationOnDrawing.Y,
                 };
      return linkTransferObject;
    }

    /// <summary>
    /// Create a AttendanceArea object
    /// </summary>
    /// <param name="att">The att.</param>
    /// <returns></returns>
    private static DrawingAttendanceAreaTransferObject CreateAttendanceArea(DrawingAttendanceArea att)
    {
      // Copies the attendance area, including its parent area id, plus five counter and
      // anti-passback permissions and the name flag. Unlike the alarm area mapping, no unit object
      // is attached. A null AttendanceArea or AreaCorners throws, and the caller drops the item.
      // The label casts behave as described for alarm areas.
      var attendanceArea = new DrawingAttendanceAreaTransferObject
                 {
                   ChangedTimeStamp = att.ChangedTimeStamp,
                   Name = att.Name,
                   Id = att.Id,
                   DrawingId = att.DrawingId,
                   Description = att.Description,
                   AllowAdjustCounter = CreateBoolPropertyTransferObject(att.AllowAdjustCounter),
                   AllowResetArea = CreateBoolPropertyTransferObject(att.AllowResetArea),
                   AllowResetCard = CreateBoolPropertyTransferObject(att.AllowResetCard),
                   AllowStopAntiPassback = CreateBoolPropertyTransferObject(att.AllowStopAntiPassback),
                   AllowStopCounter = CreateBoolPropertyTransferObject(att.AllowStopCounter),
                   AreaCorners = ToPoints(att.AreaCorners),
                   AttendanceArea = new AttendanceAreaTransferObject
                                      {
                    ChangedTimeStamp = att.AttendanceArea.ChangedTimeStamp,
                    Id = att.AttendanceArea.Id,
                    Name = att.AttendanceArea.Name,
                    Name2 = att.AttendanceArea.Name2,
                    UnitId = att.AttendanceArea.UnitId,
                    CentralUnitConnectionId = att.AttendanceArea.CentralUnitConnectionId,
                    ParentAttendanceAreaId = att.AttendanceArea.ParentAttendanceAreaId,
                                      },
                   LabelX = (int)att.LabelX,
                   LabelY = (int)att.LabelY,
                   ShowNameOnDrawing = CreateBoolPropertyTransferObject(att.ShowNameOnDrawing),
                   X = att.LocationOnDrawing.X,
                   Y = att.LocationOnDrawing.Y,
                 };
      return attendanceArea;
    }

    /// <summary>
    /// Create a Camera object 
    /// </summary>
    /// <param name="cam">The cam.</param>
    /// <returns></returns>
    private static DrawingCameraTransferObject CreateCamera(DrawingCamera cam)
    {
      // Copies the camera placement and the linked camera record, including its URL and Options as
      // they stand. CameraIcon, its Icon, CameraDirection, Camera and IconSize are all
      // dereferenced directly. If any one of them is missing, the caller skips this camera.
      var camera = new DrawingCameraTransferObject
                 {
                   ChangedTimeStamp = cam.ChangedTimeStamp,
                   Name = cam.Name,
                   Description = cam.Description,
                   DrawingId = cam.DrawingId,
                   Id = cam.Id,
                   AllowActivate = CreateBoolPropertyTransferObject(cam.AllowActivate),
                   AllowHideImage = CreateBoolPropertyTransferObject(cam.AllowHideImage),
                   AllowInActivate = CreateBoolPropertyTransferObject(cam.AllowInActivate),
                   AllowShowImage = CreateBoolPropertyTransferObject(cam.AllowShowImage),
                   ShowIndexOnDrawing = CreateBoolPropertyTransferObject(cam.ShowIndexOnDrawing),
                   ShowNameOnDrawing = CreateBoolPropertyTransferObject(cam.ShowNameOnDrawing),
                   IconSize = CreateIconSize(cam.IconSize),
                   CameraIcon = new DrawingItemIconPropertyTransferObject
                                  {
                                    ChangedTimeStamp = cam.CameraIcon.ChangedTimeStamp,
                                    Icon = CreateIconProperty(cam.CameraIcon.Icon),
                                    IsUserAllowedToChangeIcon = cam.CameraIcon.IsUserAllowedToChangeIcon,
                                  },
                   CameraDirection = new AnglePropertyTransferObject
                                       {
                                         Angle = cam.CameraDirection.Angle,
                                         ChangedTimeStamp = cam.CameraDirection.ChangedTimeStamp,
                                       },
                   Camera = new CameraTransferObject
                              {
                                ChangedTimeStamp = cam.Camera.ChangedTimeStamp,
                                CameraId = cam.Camera.CameraId,
                                Id = cam.Camera.Id,
                                IsEnabled = cam.Camera.IsEnabled,
                                Name = cam.Camera.Name,
                                VideoSystemId = cam.Camera.VideoSystemId,
                                Options = cam.Camera.Options,
                                URL = cam.Camera.URL,
                              },
                   X = cam.LocationOnDrawing.X,
                   Y = cam.LocationOnDrawing.Y,
                 };

      return camera;
    }

    /// <summary>
    /// Create a UnitLite object 
    /// </summary>
    /// <param name="unitLite">The unit lite.</param>
    /// <returns></returns>
    private static UnitLiteTransferObject CreateUnit(UnitLite unitLite)
    {
      // Null input gives null output here, unlike the flag helpers, which return an empty object.
      // Within this class only the alarm area mapping calls this method, so its UnitLite can reach
      // the client as null.
      if (unitLite == null)
      {
        return null;
      }

      // Performs the same field-by-field copy as the inline unit mapping in CreateDoor.
      var ul = new UnitLiteTransferObject
      {
        ChangedTimeStamp = unitLite.ChangedTimeStamp,
        Id = unitLite.Id,
        Name = unitLite.Name,
        Position = unitLite.Position,
        Type = unitLite.Type,
        UnitId = unitLite.UnitId,
        CentralUnitConnectionId = unitLite.CentralUnitConnectionId,
      };

      return ul;
    }

    /// <summary>
    /// Creates the icon size.
    /// </summary>
    /// <param name="iconSize">Size of the icon.</param>
    /// <returns></returns>
    private static DrawingItemIconSizePropertyTransferObject CreateIconSize(DrawingItemIconSizeProperty iconSize)
    {
      // Has no null check, so a null iconSize throws NullReferenceException. That exception is
      // caught in the item loop and drops the item being mapped. IconSizeInPercent is copied as
      // is, with no range check.
      return new DrawingItemIconSizePropertyTransferObject
      {
        ChangedTimeStamp = iconSize.ChangedTimeStamp,
        IconSizeInPercent = iconSize.IconSizeInPercent,
      };
    }

    /// <summary>
    /// Creates the icon property.
    /// </summary>
    /// <param name="icon">The icon.</param>
    /// <returns></returns>
    private static DrawingItemIconTransferObject CreateIconProperty(DrawingItemIcon icon)
    {
      // Copies only these five fields of the icon. A null icon throws, just as in CreateIconSize,
      // and the enclosing item is dropped.
      var iconTo = new DrawingItemIconTransferObject
                     {
                       ChangedTimeStamp = icon.ChangedTimeStamp,
                       Description = icon.Description,
                       Id = icon.Id,
                       Name = icon.Name,
                       ReadOnly = icon.ReadOnly,
                     };

      return iconTo;
    }

    /// <summary>
    /// To the points.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns></returns>
    private static Point[] ToPoints(IList<System.Drawing.Point> points)
    {
      // Converts integer System.Drawing points to System.Windows points, which hold doubles, so
      // the values widen without loss: a corner (3, 4) becomes (3.0, 4.0). The array has the same
      // length and order as the input. An empty list gives an empty array, and a null list throws.
      Point[] newPoints = new Point[points.Count];

      for (int i = 0; i < points.Count; i++)
      {
        newPoints[i] = new Point(points[i].X, points[i].Y);
      }

      return newPoints;
    }

    /// <summary>
    /// This method converts the business object BoolProperty into nearly the same data transfer object.
    /// Differences are, that a lot of business objects simply don't have that property at all, so we need an option to
    /// give it something.
    /// </summary>
    /// <param name="bp">The bp.</param>
    /// <returns></returns>
    private static BoolPropertyTransferObject CreateBoolPropertyTransferObject(BusinessObjects.BoolProperty bp)
    {
      // got data now? if we don't I need to create data transfer object because client can't handle nulls
      if (bp == null)
      {
        // The result carries no timestamp or state from the business object; all fields keep the
        // defaults of BoolPropertyTransferObject.
        return new BoolPropertyTransferObject();
      }

      // The overload is chosen at compile time from the declared type of the argument. This
      // overload leaves IsAccessLevelSecurity and AccessLevel at their defaults.
      var boolPropertyTransferObject = new BoolPropertyTransferObject
                                         {
                                           ChangedTimeStamp = bp.ChangedTimeStamp,
                                           IsActivated = bp.IsActivated,
                                         };

      return boolPropertyTransferObject;
    }

    /// <summary>
    /// This method converts the business object BoolProperty into nearly the same data transfer object.
    /// Differences are, that a lot of business objects simply don't have that property at all, so we need an option to
    /// give it something.
    /// </summary>
    /// <param name="bp">The bp.</param>
    /// <returns></returns>
    private static BoolPropertyTransferObject CreateBoolPropertyTransferObject(BusinessObjects.BoolWithAccessLevelProperty bp)
    {
      // got data now? if we don't I need to create data transfer object because client can't handle nulls
      if (bp == null)
      {
        // The null path returns the same default object as the plain overload, so
        // IsAccessLevelSecurity stays at its default here rather than becoming true.
        return new BoolPropertyTransferObject();
      }

      // Sets IsAccessLevelSecurity to true for every non-null input of this type and copies
      // AccessLevel unchanged. The plain overload never sets either field.
      var boolPropertyTransferObject = new BoolPropertyTransferObject
      {
        ChangedTimeStamp = bp.ChangedTimeStamp,
        IsActivated = bp.IsActivated,
        IsAccessLevelSecurity = true,
        AccessLevel = bp.AccessLevel,
      };

      return boolPropertyTransferObject;
    }

    /// <summary>
    /// This method converts the business object BoolProperty into nearly the same data transfer object.
    /// Differences are, that a lot of business objects simply don't have that property at all, so we need an option to
    /// give it something.
    /// </summary>
    /// <param name="bp">The bp.</param>
    /// <returns></returns>
    private static BoolWithTimeSpanPropertyTransferObject CreateBoolWithTimeSpanPropertyTransferObject(BoolWithTimeSpanProperty bp)
    {
      // got data now? if we don't I need to create data transfer object because client can't handle nulls
      if (bp == null)
      {
        // As with the plain flags, null gives a default object, so TimeSpan,
        // UserCanShortenTimeSpan and IsAccessLevelSecurity keep their type defaults.
        return new BoolWithTimeSpanPropertyTransferObject();
      }

      // As in the access-level overload, a non-null input always sets IsAccessLevelSecurity to
      // true. TimeSpan and UserCanShortenTimeSpan are copied without validation.
      var boolPropertyTransferObject = new BoolWithTimeSpanPropertyTransferObject
                                         {
                                           ChangedTimeStamp = bp.ChangedTimeStamp,
                                           IsActivated = bp.IsActivated,
                                           TimeSpan = bp.TimeSpan,
                                           UserCanShortenTimeSpan = bp.UserCanShortenTimeSpan,
                                           IsAccessLevelSecurity = true,
                                           AccessLevel = bp.AccessLevel,
                                         };

      return boolPropertyTransferObject;
    }
  }
}
