/*
 * Describes one JPEG camera for the generic video system and fetches its current picture over
 * HTTP. Credentials are read from the Options dictionary, and ServerId is kept in that same
 * dictionary. The owning GenericVideoSystem builds the Basic authorization header for each
 * request. GetLiveImage sends one request to URL, turns connection failures and non-JPEG answers
 * into exceptions, and returns a frozen decoded frame stamped with the local time. The live
 * control is the only view this camera reports it can create.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DaldaLia.M5.VideoSystems.VideoSystemContract;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    public class GenericCamera : ICamera
    {
        private const string ServerIdOptionsKey = "ServerId";
        private Dictionary<string,string> _options;

        public GenericCamera(GenericVideoSystem videoSystem)
        {
            VideoSystem = videoSystem;
            // Starting with an empty dictionary lets ServerId be read and written right away.
            // Because the dictionary is empty, CameraUser and CameraPassword stay null.
            Options = new Dictionary<string, string>();
        }

        public GenericVideoSystem VideoSystem { get; internal set; }

        #region ICamera:

        public string Name { get; set; }

        public string CameraId { get; set; }

        public string URL { get; set; }

        /// <summary>
        /// Set only when Options is assigned a dictionary holding the exact lowercase key
        /// "camerauser". Adding that key to the current dictionary later does not update it.
        /// </summary>
        internal string CameraUser { get; private set; }

        internal string CameraPassword { get; private set; }
        #endregion

        public string ServerId
        {
            get
            {
                // A missing key reads as an empty string rather than throwing.
                if (!Options.ContainsKey(ServerIdOptionsKey))
                {
                    return "";
                }
                return Options[ServerIdOptionsKey];
            }
            set
            {
                if (Options.ContainsKey(ServerIdOptionsKey))
                {
                    Options[ServerIdOptionsKey] = value;
                    return;
                }
                Options.Add(ServerIdOptionsKey, value);
            }
        }

        /// <summary>
        /// Builds a new one-item list on each call. Only ServerId is listed, even though Options
        /// may also hold camerauser and camerapassword.
        /// </summary>
        public List<string> OptionKeys => new List<string>
        {
            ServerIdOptionsKey
        };

        public Dictionary<string, string> Options
        {
            get { return _options; }
            // Replacing the dictionary reloads a credential only when its key is present. A
            // dictionary without those keys, an empty one or null keeps the previous CameraUser
            // and CameraPassword.
            set
            {
                _options = value;
                if (_options != null && _options.Count > 0)
                {
                    if (_options.ContainsKey("camerauser"))
                    {
                        CameraUser = _options["camerauser"];
                    }
                    if (_options.ContainsKey("camerapassword"))
                    {
                        CameraPassword = _options["camerapassword"];
                    }

                }
            }
        }

        /// <summary>
        /// Each call makes a fresh request. The checks run in this order: text types first, then
        /// anything not containing "image/jpeg", then a null stream. The jpeg check is
        /// case-sensitive, so "image/jpeg; charset=x" passes but "IMAGE/JPEG" fails.
        /// </summary>
        internal GenericImage GetLiveImage()
        {
            HttpWebResponse resp;

            try
            {
                var req = (HttpWebRequest)WebRequest.Create(URL);
                // With no credentials in Options, both values are null, so the encoded text is
                // just ":".
                req.Headers.Add(VideoSystem.CreateCameraAuthorizationHeader(CameraUser, CameraPassword));
                resp = (HttpWebResponse) req.GetResponse();
            }
            catch (WebException e)
            {
                // GetResponse also throws WebException for HTTP error statuses, so a 401 or 404
                // surfaces here as a connection failure that carries only the message text.
                throw new VideoSystemConnectionFailedException(e.Message);
            }

            using (resp)
            {
            // A text answer (such as "text/html", ignoring case) means the camera found no image.
            if (resp.ContentType.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
            {
                // The stream is only checked for null and then closed; its text body is never
                // read.
                using (var ms = resp.GetResponseStream())
                {
                    if (ms == null)
                    {
                        throw new GenericResponseException(GenericErrorCode.NoResponse);
                    }
                }
                throw new GenericResponseException(GenericErrorCode.ImageNotFound);
            }
            if (!resp.ContentType.Contains("image/jpeg"))
            {
                throw new GenericResponseException(GenericErrorCode.UnexpectedContentType);
            }
            var responseStream = resp.GetResponseStream();
            if (responseStream == null)
            {
                throw new GenericResponseException(GenericErrorCode.NoResponse);
            }
            // Decoded whole while the response is open, and frozen so the view can show a frame
            // made on the timer thread.
            JpegBitmapDecoder decoder = new JpegBitmapDecoder(
                responseStream, 
                BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad
                );
            // Only the first frame of the JPEG is used.
            var frame = decoder.Frames[0];
            frame.Freeze();
            
            return new GenericImage(DateTime.Now, frame);
            }
        }

        internal IEnumerable<GenericImage> GetRecordedImageSequence(DateTime startTime, DateTime endTime, Action<string> loggerFunction)
        {
            return new List<GenericImage>();
        }

        #region ...UserControls...

        public bool CanCreateLiveVideoUserControl()
        {
            return true;
        }

        /// <summary>
        /// Each call builds a new control with its own view model for this camera.
        /// </summary>
        public UserControl CreateLiveVideoUserControl()
        {
            return new GenericLiveVideoUserControl(this);
        }

        public bool CanCreateHistoricalVideoUserControl()
        {
            return false;
        }

        public UserControl CreateHistoricalVideoUserControl(DateTime startTime, DateTime endTime)
        {
            return new UserControl();
        }

        #endregion

        #region ...SendMessage...

        public bool CanSendMessageToVideoSystem()
        {
            return false;
        }

        public bool CanSendMessageToDefaultPortNumber()
        {
            return false;
        }

        public void SendMessageToVideoSystem(string message, int portNumber)
        {
        }


        #endregion
    }
}
