/*
 * Maps door placements on a drawing between the database row type DrawingDoorBase and the business
 * type DrawingDoor, in both directions. Keys, ids, name, description and stamp map straight
 * across. The per-door settings are stored as named string entries in the row's Options list.
 * ToBusiness parses each entry with FindValue, falling back to a default string when the key is
 * absent. ToBase writes the same keys back using the ToSaveString extensions, so a key read in one
 * direction must keep the same name and text format in the other.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters
{
    public static class DrawingDoorConverter
    {
        #region Business

        /// <summary>
        /// Converts each row in order, returning an empty list for an empty input; a null list
        /// makes LINQ's Select throw ArgumentNullException.
        /// </summary>
        public static List<DrawingDoor> ToBusiness(List<DrawingDoorBase> drawingDoorsBase)
        {
            return drawingDoorsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Only ids are carried over for the unit and the two icons; their other data is not loaded
        /// here.
        /// </summary>
        public static DrawingDoor ToBusiness(DrawingDoorBase drawingDoorBase)
        {
            // Each FindValue default is the text form used when a key is missing, for example
            // "0,0" gives a point at the origin and an IconSize of 100 percent.
            var drawingDoor = new DrawingDoor
                              {
                                  Unit = new Unit(drawingDoorBase.FkUnit),
                                  Description = drawingDoorBase.Description,
                                  Name = drawingDoorBase.Name,
                                  LocationOnDrawing = (Point)drawingDoorBase.Options.FindValue<Point>("LocationOnDrawing", "0,0"),
                                  AllowBlockDoor = (BoolWithTimeSpanProperty)drawingDoorBase.Options.FindValue<BoolWithTimeSpanProperty>("AllowBlockDoor", "false,5,false"),
                                  AllowDoorOpenType1 = (BoolWithAccessLevelProperty)drawingDoorBase.Options.FindValue<BoolWithAccessLevelProperty>("AllowDoorOpenType1", "false"),
                                  AllowDoorOpenType2 = (BoolWithAccessLevelProperty)drawingDoorBase.Options.FindValue<BoolWithAccessLevelProperty>("AllowDoorOpenType2", "false"),
                                  AllowLockDoorAsCode = (BoolWithAccessLevelProperty)drawingDoorBase.Options.FindValue<BoolWithAccessLevelProperty>("AllowLockDoorAsCode", "false"),
                                  AllowSetCardAndPinOnDoor = (BoolWithTimeSpanProperty)drawingDoorBase.Options.FindValue<BoolWithTimeSpanProperty>("AllowSetCardAndPinOnDoor", "false,5,false"),
                                  AllowSetCardOnlyOnDoor = (BoolWithTimeSpanProperty)drawingDoorBase.Options.FindValue<BoolWithTimeSpanProperty>("AllowSetCardOnlyOnDoor", "false,5,false"),
                                  AllowSetPinOnlyOnDoor = (BoolWithTimeSpanProperty)drawingDoorBase.Options.FindValue<BoolWithTimeSpanProperty>("AllowSetPinOnlyOnDoor", "false,5,false"),
                                  AllowUnlockDoor = (BoolWithTimeSpanProperty)drawingDoorBase.Options.FindValue<BoolWithTimeSpanProperty>("AllowUnlockDoor", "false,5,false"),
                                  AllowUnlockDoorAsTimeCode = (BoolWithTimeSpanProperty)drawingDoorBase.Options.FindValue<BoolWithTimeSpanProperty>("AllowUnlockDoorAsTimeCode", "false,5,false"),
                                  ChangedTimeStamp = drawingDoorBase.RaStamp,
                                  DrawingId = drawingDoorBase.FkDrawing,
                                  Id = drawingDoorBase.PkDrawingDoor,
                                  OpenedIcon = new DrawingItemIconProperty(drawingDoorBase.FkOpenedIcon),
                                  ClosedIcon = new DrawingItemIconProperty(drawingDoorBase.FkClosedIcon),
                                  IconSize = new DrawingItemIconSizeProperty { IconSizeInPercent = (int)drawingDoorBase.Options.FindValue("IconSize", 100) },
                                  ShowNameOnDrawing = (BoolProperty)drawingDoorBase.Options.FindValue<BoolProperty>("ShowNameOnDrawing", "True"),
                                  ShowPosOnDrawing = (BoolProperty)drawingDoorBase.Options.FindValue<BoolProperty>("ShowPosOnDrawing", "True"),
                              };

            return drawingDoor;
        }

        #endregion

        #region Base

        /// <summary>
        /// Same shape as the list ToBusiness: order is preserved and empty input gives an empty
        /// list.
        /// </summary>
        public static List<DrawingDoorBase> ToBase(List<DrawingDoor> drawingDoors)
        {
            return drawingDoors.Select(ToBase).ToList();
        }

        /// <summary>
        /// Builds the Options list first, then the row; the returned row's Name is derived from the
        /// unit rather than copied from the door's own Name.
        /// </summary>
        public static DrawingDoorBase ToBase(DrawingDoor drawingDoor)
        {
            // Values are written with the invariant culture so that numbers and booleans read back
            // the same regardless of server locale. A location of (12, 34) becomes "12,34".
            // ShowNameOnDrawing and ShowPosOnDrawing are written as IsActivated text, the same
            // string BoolProperty.ToSaveString produces.
            var configurationOption = new ConfigurationOptionList
              {
                  new ConfigurationOption("LocationOnDrawing", drawingDoor.LocationOnDrawing.X.ToString(CultureInfo.InvariantCulture) + "," + drawingDoor.LocationOnDrawing.Y.ToString(CultureInfo.InvariantCulture)),
                  new ConfigurationOption("AllowBlockDoor", drawingDoor.AllowBlockDoor.ToSaveString()),
                  new ConfigurationOption("AllowDoorOpenType1", drawingDoor.AllowDoorOpenType1.ToSaveString()),
                  new ConfigurationOption("AllowDoorOpenType2", drawingDoor.AllowDoorOpenType2.ToSaveString()),
                  new ConfigurationOption("AllowLockDoorAsCode", drawingDoor.AllowLockDoorAsCode.ToSaveString()),
                  new ConfigurationOption("AllowSetCardAndPinOnDoor", drawingDoor.AllowSetCardAndPinOnDoor.ToSaveString()),
                  new ConfigurationOption("AllowSetCardOnlyOnDoor", drawingDoor.AllowSetCardOnlyOnDoor.ToSaveString()),
                  new ConfigurationOption("AllowSetPinOnlyOnDoor", drawingDoor.AllowSetPinOnlyOnDoor.ToSaveString()),                  
                  new ConfigurationOption("AllowUnlockDoor", drawingDoor.AllowUnlockDoor.ToSaveString()),
                  new ConfigurationOption("AllowUnlockDoorAsTimeCode", drawingDoor.AllowUnlockDoorAsTimeCode.ToSaveString()),
                  new ConfigurationOption("ShowNameOnDrawing", drawingDoor.ShowNameOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                  new ConfigurationOption("ShowPosOnDrawing", drawingDoor.ShowPosOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                  new ConfigurationOption("IconSize", drawingDoor.IconSize.IconSizeInPercent.ToString(CultureInfo.InvariantCulture)),
              };

            // Name is the unit's Position followed directly by its Name with no separator, so a
            // position "A1" and name "Door" give "A1Door". Unit, OpenedIcon.Icon and
            // ClosedIcon.Icon must be non-null, because their ids are read here.
            var drawingDoorBase = new DrawingDoorBase
                                  {
                                      PkDrawingDoor = drawingDoor.Id,
                                      FkDrawing = drawingDoor.DrawingId,
                                      FkUnit = drawingDoor.Unit.Id,
                                      Description = drawingDoor.Description,
                                      RaStamp = drawingDoor.ChangedTimeStamp,
                                      Name = drawingDoor.Unit.Position + drawingDoor.Unit.Name,
                                      FkOpenedIcon = drawingDoor.OpenedIcon.Icon.Id,
                                      FkClosedIcon = drawingDoor.ClosedIcon.Icon.Id,
                                      Options = configurationOption
                                  };

            return drawingDoorBase;
        }
        #endregion
    }
}
