/*
 * A drawing item for a camera: the camera, its icon with direction and size, and on/off settings
 * for what the operator may do and what the drawing shows. Every property starts null.
 */
using DaldaLia.M5.BusinessObjects.Video;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// A camera on a drawing.
    /// </summary>
    public class DrawingCamera : DrawingItem
    {
        public Camera Camera { get; set; }
        public AngleProperty CameraDirection { get; set; }
        public DrawingItemIconProperty CameraIcon { get; set; }
        public DrawingItemIconSizeProperty IconSize { get; set; }
        public BoolProperty ShowNameOnDrawing { get; set; }
        public BoolProperty ShowIndexOnDrawing { get; set; }
        public BoolProperty AllowActivate { get; set; }
        public BoolProperty AllowInActivate { get; set; }
        public BoolProperty AllowShowImage { get; set; }
        public BoolProperty AllowHideImage { get; set; }
    }
}
