using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DaldaLia.M5.VideoSystems.VideoSystemContract
{
    /// <summary>
    /// A camera of one video system; Options carries settings only that system understands.
    /// </summary>
    public interface ICamera
    {
        string Name { get; set; }

        /// <summary>
        /// Identifies a Camera within its VideoSystem.
        /// </summary>
        string CameraId { get; set; }

        string URL { get; set; }

        /// <summary>
        /// Additional options that can be used for Cameras, which only apply to
        /// particular VideoSystems.
        /// </summary>
        List<string> OptionKeys { get; }

        /// <summary>
        /// Additional options that can be used for Cameras, which only apply to
        /// particular VideoSystems.
        /// </summary>
        Dictionary<string, string> Options { get; set; }

        /// <summary>
        /// Callers check this before CreateLiveVideoUserControl, since not every video system can
        /// show live video.
        /// </summary>
        bool CanCreateLiveVideoUserControl();
        /// <summary>
        /// Pairs with CanCreateLiveVideoUserControl; the returned WPF control belongs to the caller
        /// to place in its visual tree.
        /// </summary>
        UserControl CreateLiveVideoUserControl();

        bool CanCreateHistoricalVideoUserControl();
        /// <summary>
        /// Pairs with CanCreateHistoricalVideoUserControl; the view covers recorded video from
        /// startTime to endTime.
        /// </summary>
        UserControl CreateHistoricalVideoUserControl(DateTime startTime, DateTime endTime);

        /// <summary>
        /// Determines whether the camera can support a message being sent via SendMessageToVideoSystem.
        /// </summary>
        bool CanSendMessageToVideoSystem();
        /// <summary>
        /// Determines whether the camera can support using default port number for SendMessageToVideoSystem.
        /// </summary>
        bool CanSendMessageToDefaultPortNumber();
        /// <summary>
        /// Sends a message to the video system on a particular port number.
        /// </summary>
        /// <param name="portNumber">The port number to send the message to.</param>
        /// <param name="message">The message.</param>
        void SendMessageToVideoSystem(string message, int portNumber);
    }
}
