/*
 * Translates drawing cameras between the DrawingCameraBase row and the DrawingCamera business
 * object. Only identity, name, description, timestamp and the camera and icon keys have their own
 * columns. Direction, location, icon size and the two display flags travel as named entries in the
 * row's Options list, and FindValue reads them back with a default for each missing key. The list
 * overloads map each element through the single-item methods, in order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.BusinessObjects.Video;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DrawingConverters
{
    internal class DrawingCameraConverter
    {
        /// <summary>
        ///     Maps a list DrawingCameraBase to its business type List DrawingCamera.
        /// </summary>
        /// <param name="drawingCamerasBase"> list DrawingCameraBase to convert </param>
        /// <returns> The DrawingCamera business objects. </returns>
        public static List<DrawingCamera> ToBusiness(List<DrawingCameraBase> drawingCamerasBase)
        {
            return drawingCamerasBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        ///     Maps a DrawingCameraBase to its business type DrawingCamera.
        /// </summary>
        public static DrawingCamera ToBusiness(DrawingCameraBase drawingCamerasBase)
        {
            var drawingCamera = new DrawingCamera();
            drawingCamera.Id = drawingCamerasBase.PkDrawingCamera;
            drawingCamera.DrawingId = drawingCamerasBase.FkDrawing;
            drawingCamera.Name = drawingCamerasBase.Name;
            drawingCamera.Description = drawingCamerasBase.Description;
            // A row without a CameraDirection option yields angle 0, and a row without IconSize
            // yields 100 percent.
            drawingCamera.CameraDirection = new AngleProperty
            {
                Angle = (int)drawingCamerasBase.Options.FindValue("CameraDirection", 0)
            };
            // LocationOnDrawing is stored as "X,Y" text, so "120,45" becomes Point(120, 45); a
            // missing key falls back to the origin.
            drawingCamera.LocationOnDrawing = (Point)drawingCamerasBase.Options.FindValue<Point>("LocationOnDrawing", "0,0");
            drawingCamera.ChangedTimeStamp = drawingCamerasBase.RaStamp;
            // Camera and icon are rebuilt from their foreign keys alone; none of their other data
            // is read here.
            drawingCamera.Camera = new Camera(drawingCamerasBase.FkCamera);
            drawingCamera.CameraIcon = new DrawingItemIconProperty(drawingCamerasBase.FkDrawingItemIcon);
            drawingCamera.IconSize = new DrawingItemIconSizeProperty
            {
                IconSizeInPercent = (int) drawingCamerasBase.Options.FindValue("IconSize", 100)
            };
            // Both display flags default to shown when the row has no entry for them.
            drawingCamera.ShowNameOnDrawing = (BoolProperty)drawingCamerasBase.Options.FindValue<BoolProperty>("ShowNameOnDrawing", "True");
            drawingCamera.ShowIndexOnDrawing = (BoolProperty)drawingCamerasBase.Options.FindValue<BoolProperty>("ShowIndexOnDrawing", "True");
            return drawingCamera;
        }

        /// <summary>
        ///     Maps a DrawingCamera to its database type DrawingCameraBase.
        /// </summary>
        public static DrawingCameraBase ToBase(DrawingCamera drawingCamera)
        {
            // Camera and CameraIcon.Icon must be set, because their Id values are dereferenced for
            // the foreign keys. Numbers and flags are written with the invariant culture so
            // FindValue reads the same text on any machine: a Point(120, 45) becomes "120,45" and
            // a true flag becomes "True".
            DrawingCameraBase drawingCameraBase = new DrawingCameraBase
            {
                RaStamp = drawingCamera.ChangedTimeStamp,
                FkDrawing = drawingCamera.DrawingId,
                PkDrawingCamera = drawingCamera.Id,
                Name = drawingCamera.Name,
                Description = drawingCamera.Description,
                FkCamera = drawingCamera.Camera.Id,
                FkDrawingItemIcon = drawingCamera.CameraIcon.Icon.Id,
                Options = new ConfigurationOptionList()
                {
                    new ConfigurationOption("LocationOnDrawing", drawingCamera.LocationOnDrawing.X.ToString(CultureInfo.InvariantCulture) + "," + drawingCamera.LocationOnDrawing.Y.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("CameraDirection", drawingCamera.CameraDirection.Angle.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("ShowNameOnDrawing", drawingCamera.ShowNameOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("ShowIndexOnDrawing", drawingCamera.ShowIndexOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("IconSize", drawingCamera.IconSize.IconSizeInPercent.ToString(CultureInfo.InvariantCulture))
                }
            };
            return drawingCameraBase;
        }

        public static List<DrawingCameraBase> ToBase(List<DrawingCamera> drawingCameras)
        {
            return drawingCameras.Select(ToBase).ToList();
        }
    }
}
