namespace DaldaLia.M5.VideoSystems.VideoSystemContract
{
    /// <summary>
    /// Each video surveillance product supplies one factory; CreateVideoSystem returns a new
    /// instance each time.
    /// </summary>
    public interface IVideoSystemFactory
    {
        /// <summary>
        /// Creates a video system for this factory.
        /// </summary>
        /// <returns>The new video system</returns>
        IVideoSystem CreateVideoSystem();

        /// <summary>
        /// Gets metadata about the video system.
        /// </summary>
        IVideoSystemFactoryMetadata Metadata { get; }
    }

    /// <summary>
    /// Describes a factory without creating its video system.
    /// </summary>
    public interface IVideoSystemFactoryMetadata
    {
        string Manufacturer { get; }
        string ProductName { get; }
        /// <summary>
        /// Compare with IVideoSystem.InternalId, which identifies the same product from the system
        /// side.
        /// </summary>
        string InternalId { get; }
    }
}
