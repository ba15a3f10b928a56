/*
 * Converts alarm areas placed on a drawing between the database record DrawingAlarmAreaBase and
 * the business object DrawingAlarmArea, in both directions. Identity, drawing, zone, name,
 * description and timestamp travel as plain columns. Corners, location, label position and the
 * permission switches travel as named string entries in a ConfigurationOptionList. ToBase writes
 * those entries as invariant-culture text, and ToBusiness reads them back by the same keys. A key
 * renamed on one side must therefore be renamed on the other, or the read silently falls back to
 * its default. The list overloads map each element through the single-item methods and keep the
 * input order.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.OptionHelper;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters
{
    /// <summary>
    /// Class to convert drawing zones objects from db base object to business base object and back.
    /// </summary>
    internal class DrawingAlarmAreaConverter
    {
        /// <summary>
        /// Convert a list of drawing zones from db base object to business base object. 
        /// </summary>
        /// <param name="drawingAlarmAreasBase">List of of drawing zone base classes to convert.</param>
        /// <returns>List of drawing zone business objects.</returns>
        public static System.Collections.Generic.List<DrawingAlarmArea> ToBusiness(System.Collections.Generic.List<DrawingAlarmAreaBase> drawingAlarmAreasBase)
        {
            // The method group resolves to the single-item ToBusiness. A null list throws from
            // Select, and a null element throws when its FkDrawing is read.
            return drawingAlarmAreasBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Convert drawing zone from db base object to business base object. 
        /// </summary>
        /// <param name="drawingZoneBase">to convert from db base object to business object.</param>
        /// <returns>The converted drawing zone business base object.</returns>
        public static DrawingAlarmArea ToBusiness(DrawingAlarmAreaBase drawingZoneBase)
        {
            // The plain columns are copied as they are, while every other value is looked up in
            // Options by key.
            DrawingAlarmArea drawingAlarmArea = new DrawingAlarmArea();
            drawingAlarmArea.DrawingId = drawingZoneBase.FkDrawing;
            // FindValue takes the key and the text to use when the key is absent, and returns an
            // object. The cast must match the generic argument given.
            drawingAlarmArea.AreaCorners = (List<Point>)drawingZoneBase.Options.FindValue<List<Point>>("AreaCorners", "");
            // The default "0,0" has the same "X,Y" shape that ToBase writes, so a location of
            // (120, 45) is stored as "120,45" and read back here.
            drawingAlarmArea.LocationOnDrawing = (Point)drawingZoneBase.Options.FindValue<Point>("LocationOnDrawing", "0,0");
            drawingAlarmArea.ChangedTimeStamp = drawingZoneBase.RaStamp;
            drawingAlarmArea.Description = drawingZoneBase.Description;
            drawingAlarmArea.Name = drawingZoneBase.Name;
            drawingAlarmArea.Id = drawingZoneBase.PkDrawingZone;
            // Each permission switch defaults to bool.FalseString, so a record stored without that
            // key gives a switch that is off. ToBase writes IsActivated as "True" or "False", the
            // same text these defaults use.
            drawingAlarmArea.AllowResetAlarmAreas = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowResetAlarmAreas", bool.FalseString);
            drawingAlarmArea.AllowResetAlarmSections = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowResetAlarmSections", bool.FalseString);
            drawingAlarmArea.AllowSilenceAllSirens = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowSilenceAllSirens", bool.FalseString);
            drawingAlarmArea.AllowSilenceFireAlarmSirens = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowSilenceFireAlarmSirens", bool.FalseString);
            drawingAlarmArea.AllowSilenceIndoorOutdoorSirens = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowSilenceIndoorOutdoorSirens", bool.FalseString);
            drawingAlarmArea.AllowSwitchToNormalOperationMode = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowSwitchToNormalOperationMode", bool.FalseString);
            drawingAlarmArea.AllowSwitchToNormalOrServiceOperationMode = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowSwitchToNormalOrServiceOperationMode", bool.FalseString);
            drawingAlarmArea.AllowSwitchToNormalOrWalkTestOperationMode = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowSwitchToNormalOrWalkTestOperationMode", bool.FalseString);
            drawingAlarmArea.AllowTurnAlarmOff = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowTurnAlarmOff", bool.FalseString);
            drawingAlarmArea.AllowTurnAlarmOn = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowTurnAlarmOn", bool.FalseString);
            drawingAlarmArea.AllowTurnEntrenceSignalOff = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowTurnEntrenceSignalOff", bool.FalseString);
            drawingAlarmArea.AllowTurnEntrenceSignalOn = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowTurnEntrenceSignalOn", bool.FalseString);
            // Only the zone key is carried over, because the AlarmArea is built from FkZone alone.
            // ToBase reads its Id back into FkZone, so the AlarmArea must be set before saving.
            drawingAlarmArea.AlarmArea = new AlarmArea(drawingZoneBase.FkZone);
            // This non-generic FindValue overload is given a boxed double as its default, so the
            // unboxing cast to double holds when the key is missing.
            drawingAlarmArea.LabelX = (double)drawingZoneBase.Options.FindValue("LabelX", (object)0d);
            drawingAlarmArea.LabelY = (double)drawingZoneBase.Options.FindValue("LabelY", (object)0d);
            // Unlike the permission switches, the name label defaults to shown when the key is
            // absent.
            drawingAlarmArea.ShowNameOnDrawing = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("ShowNameOnDrawing", bool.TrueString);
            return drawingAlarmArea;
        }

        /// <summary>
        /// Convert drawing zone from business base object to db base object. 
        /// </summary>
        /// <param name="drawingAlarmArea">To convert from business base object to db base object.</param>
        /// <returns>The converted drawing zone db base object.</returns>
        public static DrawingAlarmAreaBase ToBase(DrawingAlarmArea drawingAlarmArea)
        {
            // Columns are filled first, and every other value becomes a string option. Numbers use
            // the invariant culture so the text does not depend on the server culture; a LabelX of
            // 12.5 is stored as "12.5", not "12,5". The zone key is read from AlarmArea.Id. Name
            // is written both as a column and as an option, and ToBusiness takes it from the
            // column. Description is stored only as a column.
            DrawingAlarmAreaBase alarmArea = new DrawingAlarmAreaBase
            {
                FkDrawing = drawingAlarmArea.DrawingId,
                Description = drawingAlarmArea.Description,
                PkDrawingZone = drawingAlarmArea.Id,
                RaStamp = drawingAlarmArea.ChangedTimeStamp,
                FkZone = drawingAlarmArea.AlarmArea.Id,
                Name = drawingAlarmArea.Name,
                Options = new ConfigurationOptionList
                {
                    new ConfigurationOption(
                        "AreaCorners",
                        OptionStringToList.PointsToString(drawingAlarmArea.AreaCorners)),
                    new ConfigurationOption(
                        "Name",
                        drawingAlarmArea.Name),
                    new ConfigurationOption(
                        "LocationOnDrawing",
                        drawingAlarmArea.LocationOnDrawing.X.ToString(CultureInfo.InvariantCulture) + "," +
                        drawingAlarmArea.LocationOnDrawing.Y.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowResetAlarmAreas",
                        drawingAlarmArea.AllowResetAlarmAreas.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowResetAlarmSections",
                        drawingAlarmArea.AllowResetAlarmSections.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowSilenceAllSirens",
                        drawingAlarmArea.AllowSilenceAllSirens.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowSilenceFireAlarmSirens",
                        drawingAlarmArea.AllowSilenceFireAlarmSirens.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowSilenceIndoorOutdoorSirens",
                        drawingAlarmArea.AllowSilenceIndoorOutdoorSirens.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowSwitchToNormalOperationMode",
                        drawingAlarmArea.AllowSwitchToNormalOperationMode.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowSwitchToNormalOrServiceOperationMode",
                        drawingAlarmArea.AllowSwitchToNormalOrServiceOperationMode.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowSwitchToNormalOrWalkTestOperationMode",
                        drawingAlarmArea.AllowSwitchToNormalOrWalkTestOperationMode.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowTurnAlarmOff",
                        drawingAlarmArea.AllowTurnAlarmOff.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowTurnAlarmOn",
                        drawingAlarmArea.AllowTurnAlarmOn.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowTurnEntrenceSignalOff",
                        drawingAlarmArea.AllowTurnEntrenceSignalOff.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowTurnEntrenceSignalOn",
                        drawingAlarmArea.AllowTurnEntrenceSignalOn.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "ShowNameOnDrawing",
                        drawingAlarmArea.ShowNameOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "LabelX",
                        drawingAlarmArea.LabelX.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "LabelY",
                        drawingAlarmArea.LabelY.ToString(CultureInfo.InvariantCulture))
                }
            };
            // Options holds only the keys written above. Any other option the stored record had is
            // not part of this object.
            return alarmArea;
        }

        /// <summary>
        /// Convert a list of drawing zones from business base object to db base object.
        /// </summary>
        /// <param name="drawingAlarmAreas"> List of drawing zone business objects to convert.</param>
        /// <returns>List of drawing zone base classes to convert.</returns>
        public static System.Collections.Generic.List<DrawingAlarmAreaBase> ToBase(System.Collections.Generic.List<DrawingAlarmArea> drawingAlarmAreas)
        {
            // Each element goes through the single-item ToBase in order, so the result has the
            // same count and order as the input. A null list throws from Select.
            return drawingAlarmAreas.Select(ToBase).ToList();
        }
    }
}
