using System.Collections.Generic;

namespace DaldaLia.M5.VideoSystems.VideoSystemContract
{
    /// <summary>
    /// One connection to a video surveillance server; Connect comes before cameras are found or
    /// created.
    /// </summary>
    public interface IVideoSystem
    {
        /// <summary>
        /// Get the full name of this video system's manufacturer and product.
        /// </summary>
        string ManufacturerAndProductName { get; }

        /// <summary>
        /// Identifies the product, matching the InternalId in its factory metadata.
        /// </summary>
        string InternalId { get; }

        /// <summary>
        /// Connects to this video system.
        /// </summary>
        /// <param name="address">The address of the video system.
        /// Typically a URL or IP address.</param>
        /// <param name="port">The network port to use when communicating with the video system.</param>
        /// <param name="userName">The user name to use to log into the video system.</param>
        /// <param name="password">The password to use to log into the video system.</param>
        /// <param name="options">Additional options used to connect this
        /// particular video system.</param>
        void Connect(string address, int port, string userName, string password, string options);

        /// <summary>
        /// Specifies whether the method FindCameras() is valid
        /// to call for this VideoSystem.
        /// </summary>
        /// <returns>True if FindCameras() may be called on this video system.
        /// False otherwise.</returns>
        bool CanFindCameras();

        /// <summary>
        /// Finds the cameras of this video system.
        /// </summary>
        /// <returns>The list of cameras.</returns>
        IList<ICamera> FindCameras();

        /// <summary>
        /// Create a camera that this system manages.
        /// The caller must set properties as required by this video system.
        /// </summary>
        /// <returns>The new camera</returns>
        ICamera CreateCamera();
    }
}
