/*
 * Holds one camera of a video system as plain properties with no behaviour.
 */
namespace DaldaLia.M5.BusinessObjects.Video
{
    /// <summary>
    /// A camera of a video system.
    /// </summary>
    public class Camera : BusinessObject
    {
        public Camera()
        {
        }

        /// <summary>
        /// Sets only Id; CameraId is a separate string and stays null, as do the other strings, and
        /// IsEnabled stays false.
        /// </summary>
        public Camera(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
        public int VideoSystemId { get; set; }
        public string CameraId { get; set; }
        public string Name { get; set; }
        public string URL { get; set; }
        public string Options { get; set; }
        public bool IsEnabled { get; set; }
    }
}
