using System.Windows.Input;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Commands that views send up to the main view.
    /// </summary>
    public static class RcoCommands
    {
        /// <summary>
        /// Shows the drawing given as parameter (a DrawingModel); RcontrolView, which shows the drawings, sets it.
        /// </summary>
        public static ICommand ShowDrawingCommand { get; internal set; }

        /// <summary>
        /// Opens the live video of the camera given as parameter (a CameraModel) through its video system's plug-in;
        /// RcontrolView sets it.
        /// </summary>
        public static ICommand ShowCameraCommand { get; internal set; }
    }
}
