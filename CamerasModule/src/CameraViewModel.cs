/*
 * Pairs a camera with the name of its video system, which is read once when the wrapper is built.
 */
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    public class CameraViewModel
    {
        public CameraViewModel(VideoSystemModel videoSystem, CameraModel camera)
        {
            VideoSystemName = videoSystem.Name;
            Camera = camera;
        }

        public string VideoSystemName { get; private set; }

        public CameraModel Camera { get; private set; }

    }
}
