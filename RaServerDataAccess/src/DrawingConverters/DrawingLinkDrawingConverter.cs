/*
 * Converts links from one drawing to another between the DrawingLinkDrawingBase row and the
 * DrawingLinkDrawing business object. The row's columns hold the owning drawing, the linked
 * drawing's key and name, the description and the timestamp. The area corners, placement, label
 * offsets and two flags live in the Options list. On reading, the linked drawing becomes a Drawing
 * holding only Id and Name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.OptionHelper;

namespace DaldaLia.M5.RaServerDataAccess.DrawingConverters
{
    public class DrawingLinkDrawingConverter
    {
        public static List<DrawingLinkDrawing> ToBusiness(List<DrawingLinkDrawingBase> drawingLinkDrawingsBase)
        {
            // Each element is mapped in order; a null list or a null element throws.
            return drawingLinkDrawingsBase.Select(ToBusiness).ToList();
        }

        public static DrawingLinkDrawing ToBusiness(DrawingLinkDrawingBase drawingZoneBase)
        {
            // AreaCorners is read from the "x,y|x,y" text that PointsToString writes, so
            // "0,0|10,0|10,5" gives three points, and a missing key falls back to an empty string.
            // The alarm flag defaults to off, the name flag defaults to on, and both label offsets
            // default to 0.0.
            var drawingZone = new DrawingLinkDrawing
            {
                DrawingId = drawingZoneBase.FkDrawing,
                AreaCorners = (List<System.Drawing.Point>)drawingZoneBase.Options.FindValue<List<System.Drawing.Point>>("AreaCorners", ""),
                LocationOnDrawing = (System.Drawing.Point) drawingZoneBase.Options.FindValue<System.Drawing.Point>("LocationOnDrawing", "0,0"),
                ChangedTimeStamp = drawingZoneBase.RaStamp,
                Description = drawingZoneBase.Description,
                Id = drawingZoneBase.PkDrawingLinkDrawing,
                ReferencedDrawing = new Drawing() { Id = drawingZoneBase.FkDrawingLink, Name = drawingZoneBase.Name },
                ShowNameOnDrawing = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("ShowNameOnDrawing", "True"),
                AllowAlarmToContinueInLinksToDrawing = (BoolProperty)drawingZoneBase.Options.FindValue<BoolProperty>("AllowAlarmToContinueInLinksToDrawing", "False"),

                LabelX = (double)drawingZoneBase.Options.FindValue("LabelX", 0.0),
                LabelY = (double)drawingZoneBase.Options.FindValue("LabelY", 0.0)
            };
            return drawingZone;
        }

        public static DrawingLinkDrawingBase ToBase(DrawingLinkDrawing drawingLinkToDrawing)
        {
            // ReferencedDrawing and AreaCorners must be non-null, since both are dereferenced. The
            // Name column takes the linked drawing's name, and the link's own Name is kept as the
            // Name option. LabelX and LabelY use the invariant culture, so 0.5 is stored as "0.5"
            // whatever the machine's decimal separator.
            var drawingLinkToDrawingBase = new DrawingLinkDrawingBase
            {
                FkDrawing = drawingLinkToDrawing.DrawingId,
                Name = drawingLinkToDrawing.ReferencedDrawing.Name,
                Description = drawingLinkToDrawing.Description,
                PkDrawingLinkDrawing = drawingLinkToDrawing.Id,
                RaStamp = drawingLinkToDrawing.ChangedTimeStamp,
                FkDrawingLink = drawingLinkToDrawing.ReferencedDrawing.Id,
                Options = new ConfigurationOptionList()
	            {
                    new ConfigurationOption("AreaCorners", OptionStringToList.PointsToString(drawingLinkToDrawing.AreaCorners)),
                    new ConfigurationOption("Name", drawingLinkToDrawing.Name),
	                new ConfigurationOption("LocationOnDrawing", drawingLinkToDrawing.LocationOnDrawing.X.ToString(CultureInfo.InvariantCulture) + "," + drawingLinkToDrawing.LocationOnDrawing.Y.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("ShowNameOnDrawing", drawingLinkToDrawing.ShowNameOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("AllowAlarmToContinueInLinksToDrawing", drawingLinkToDrawing.AllowAlarmToContinueInLinksToDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("LabelX", drawingLinkToDrawing.LabelX.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("LabelY", drawingLinkToDrawing.LabelY.ToString(CultureInfo.InvariantCulture))
	            }
            };
            return drawingLinkToDrawingBase;
        }

        public static List<DrawingLinkDrawingBase> ToBase(List<DrawingLinkDrawing> drawingLinkDrawings)
        {
            return drawingLinkDrawings.Select(ToBase).ToList();
        }
    }
}
