
/*
 * Places a camera with an icon, a size and a direction in degrees. The four Allow settings become
 * operator commands when activated, and the two Show settings are plain settings.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingCameraModel : DrawingItemModel
    {
        public CameraModel Camera { get; set; }
        public AnglePropertyModel CameraDirection { get; set; }
        public DrawingItemIconPropertyModel CameraIcon { get; set; }
        public DrawingItemIconSizePropertyModel IconSize { get; set; }
        public BoolPropertyModel AllowActivate { get; set; }
        public BoolPropertyModel AllowInActivate { get; set; }
        public BoolPropertyModel AllowShowImage { get; set; }
        public BoolPropertyModel AllowHideImage { get; set; }
        public BoolPropertyModel ShowNameOnDrawing { get; set; }
        public BoolPropertyModel ShowIndexOnDrawing { get; set; }
    }
}
