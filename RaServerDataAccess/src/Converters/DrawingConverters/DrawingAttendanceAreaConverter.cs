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
    /// Class to convert drawing attendance area objects from db base object to business base object and back.
    /// </summary>
    public static class DrawingAttendanceAreaConverter
    {
        /// <summary>
        /// Convert drawing attendance area from db base object to business base object. 
        /// </summary>
        /// <param name="drawingAttendanceAreaBase">to convert from db base object to business object.</param>
        /// <returns>The converted drawing attendance area business base object.</returns>
        public static DrawingAttendanceArea ToBusiness(DrawingAttendanceAreaBase drawingAttendanceAreaBase)
        {
            // The option keys read here must match the keys written by ToBase exactly, since a
            // missing or misspelled key silently falls back to the default instead of failing.
            DrawingAttendanceArea drawingAttendanceArea = new DrawingAttendanceArea();
            drawingAttendanceArea.DrawingId = drawingAttendanceAreaBase.FkDrawing;
            drawingAttendanceArea.Id = drawingAttendanceAreaBase.PkDrawingAttendanceArea;
            drawingAttendanceArea.Name = drawingAttendanceAreaBase.Name;
            drawingAttendanceArea.AttendanceArea = new AttendanceArea(drawingAttendanceAreaBase.FkAttendanceAreas);
            // An empty default is passed when no corners are stored, so the area is loaded without
            // the stored outline; the stored text is produced by OptionStringToList.PointsToString
            // in ToBase.
            drawingAttendanceArea.AreaCorners = (List<Point>)drawingAttendanceAreaBase.Options.FindValue<List<Point>>("AreaCorners", "");
            drawingAttendanceArea.ChangedTimeStamp = drawingAttendanceAreaBase.RaStamp;
            // The default "0,0" uses the same "X,Y" form that ToBase writes with invariant
            // culture, e.g. a location of (120, 45) is stored as "120,45".
            drawingAttendanceArea.LocationOnDrawing = (Point)drawingAttendanceAreaBase.Options.FindValue<Point>("LocationOnDrawing", "0,0");
            // Every permission on an attendance area defaults to true when the option is absent,
            // so records saved before an option existed grant that action; the alarm area
            // converter defaults its permissions to false instead.
            drawingAttendanceArea.ShowNameOnDrawing = (BoolProperty)drawingAttendanceAreaBase.Options.FindValue<BoolProperty>("ShowNameOnDrawing", bool.TrueString);
            drawingAttendanceArea.AllowAdjustCounter = (BoolProperty)drawingAttendanceAreaBase.Options.FindValue<BoolProperty>("AllowAdjustCounter", bool.TrueString);
            drawingAttendanceArea.AllowResetArea = (BoolProperty)drawingAttendanceAreaBase.Options.FindValue<BoolProperty>("AllowResetArea", bool.TrueString);
            drawingAttendanceArea.AllowResetCard = (BoolProperty)drawingAttendanceAreaBase.Options.FindValue<BoolProperty>("AllowResetCard", bool.TrueString);
            drawingAttendanceArea.AllowStopAntiPassback = (BoolProperty)drawingAttendanceAreaBase.Options.FindValue<BoolProperty>("AllowStopAntiPassback", bool.TrueString);
            drawingAttendanceArea.AllowStopCounter = (BoolProperty)drawingAttendanceAreaBase.Options.FindValue<BoolProperty>("AllowStopCounter", bool.TrueString);
            // The default is passed boxed as a double so the unboxing cast to double succeeds;
            // boxing an int literal such as 0 here would make the cast throw.
            drawingAttendanceArea.LabelX = (double)drawingAttendanceAreaBase.Options.FindValue("LabelX", (object)0d);
            drawingAttendanceArea.LabelY = (double)drawingAttendanceAreaBase.Options.FindValue("LabelY", (object)0d);

            // Description is copied onto the business object here, since ToBase writes it
            // back, so a save after a load keeps the stored Description.
            drawingAttendanceArea.Description = drawingAttendanceAreaBase.Description;
            return drawingAttendanceArea;
        }

        /// <summary>
        /// Convert a list of drawing attendance areas from db base object to business base object. 
        /// </summary>
        /// <param name="drawingAttendanceAreasBase">List of of drawing attendance area base classes to convert.</param>
        /// <returns>List of drawing attendance area business objects.</returns>
        public static System.Collections.Generic.List<DrawingAttendanceArea> ToBusiness(
            System.Collections.Generic.List<DrawingAttendanceAreaBase> drawingAttendanceAreasBase)
        {
            // The result has the same count and order as the input; a null element is passed to
            // the single-item ToBusiness unchecked.
            return drawingAttendanceAreasBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Convert drawing attendance area from business base object to db base object. 
        /// </summary>
        /// <param name="drawingAttendanceArea">To convert from business base object to db base object.</param>
        /// <returns>The converted drawing attendance area db base object.</returns>
        public static DrawingAttendanceAreaBase ToBase(DrawingAttendanceArea drawingAttendanceArea)
        {
            // Only the options listed below are written, so any other option on the stored record
            // is absent from the returned object.
            DrawingAttendanceAreaBase drawingAttendanceAreaBase = new DrawingAttendanceAreaBase
            {
                PkDrawingAttendanceArea = drawingAttendanceArea.Id,
                FkDrawing = drawingAttendanceArea.DrawingId,
                FkAttendanceAreas = drawingAttendanceArea.AttendanceArea.Id,
                Name = drawingAttendanceArea.Name,
                RaStamp = drawingAttendanceArea.ChangedTimeStamp,
                Description = drawingAttendanceArea.Description,
                Options = new ConfigurationOptionList
                {
                    new ConfigurationOption(
                        "AreaCorners",
                        OptionStringToList.PointsToString(drawingAttendanceArea.AreaCorners)),
                    new ConfigurationOption(
                        "LocationOnDrawing",
                        drawingAttendanceArea.LocationOnDrawing.X.ToString(CultureInfo.InvariantCulture) + "," +
                        drawingAttendanceArea.LocationOnDrawing.Y.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "ShowNameOnDrawing",
                        drawingAttendanceArea.ShowNameOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowAdjustCounter", 
                        drawingAttendanceArea.AllowAdjustCounter.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowResetArea", 
                        drawingAttendanceArea.AllowResetArea.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowResetCard",
                        drawingAttendanceArea.AllowResetCard.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "AllowStopAntiPassback",
                        drawingAttendanceArea.AllowStopAntiPassback.IsActivated.ToString(CultureInfo.InvariantCulture)), 
                    new ConfigurationOption(
                        "AllowStopCounter",
                        drawingAttendanceArea.AllowStopCounter.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "LabelX",
                        drawingAttendanceArea.LabelX.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(
                        "LabelY",
                        drawingAttendanceArea.LabelY.ToString(CultureInfo.InvariantCulture))}
            };

            // AttendanceArea must be set on the input, since its Id is read for the foreign key.
            return drawingAttendanceAreaBase;
        }

        /// <summary>
        /// Convert a list of drawing attendance areas from business base object to db base object.
        /// </summary>
        /// <param name="drawingAttendanceAreas"> List of drawing attendance area business objects to convert.</param>
        /// <returns>List of drawing attendance area base classes to convert.</returns>
        public static System.Collections.Generic.List<DrawingAttendanceAreaBase> ToBase(
            System.Collections.Generic.List<DrawingAttendanceArea> drawingAttendanceAreas)
        {
            return drawingAttendanceAreas.Select(ToBase).ToList();
        }
    }
}
