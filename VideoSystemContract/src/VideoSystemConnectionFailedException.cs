using System;

namespace DaldaLia.M5.VideoSystems.VideoSystemContract
{
    /// <summary>
    /// Thrown by a video system when it cannot reach a camera or its server; the message tells why.
    /// </summary>
    public class VideoSystemConnectionFailedException : Exception
    {
        public VideoSystemConnectionFailedException(string message) : base(message)
        {
        }
    }
}
