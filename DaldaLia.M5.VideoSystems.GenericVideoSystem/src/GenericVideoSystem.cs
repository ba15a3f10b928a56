/*
 * MEF-exported video system for plain JPEG cameras. It stores the connection settings from
 * Connect, creates GenericCamera objects tied to itself, and builds the Basic authorization header
 * those cameras send. Its name and ID come from a new GenericVideoSystemFactoryMetadata on every
 * read, giving "Generic JPEG IP Camera" and "Generic_JPEG_Version_1". It does not search for
 * cameras: CanFindCameras is false and FindCameras returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Text;
using DaldaLia.M5.VideoSystems.VideoSystemContract;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    /// <summary>
    /// GenericVideoSystem can connect to a camera delivering JPEG images and get the live images
    /// </summary>
    [Export(typeof(IVideoSystem))]
    public class GenericVideoSystem : IVideoSystem
    {
        #region ...IVideoSystem:

        /// <summary>
        /// A string with Manufacturer and product name for this VideoSystem
        /// </summary>
        public string ManufacturerAndProductName
        {
            get
            {
                var videoSystemFactoryMetadata = new GenericVideoSystemFactoryMetadata();
                return videoSystemFactoryMetadata.Manufacturer + " " +
                       videoSystemFactoryMetadata.ProductName;
            }
        }

        /// <summary>
        /// An Id that can be associated with a specific video system
        /// </summary>
        public string InternalId
        {
            get
            {
                var videoSystemFactoryMetadata = new GenericVideoSystemFactoryMetadata();
                return videoSystemFactoryMetadata.InternalId;
            }
        }

        internal string UserName { get; private set; }

        internal string Password { get; private set; }

        internal string IpAddress { get; private set; }

        internal int PortNumber { get; private set; }

        #endregion

        #region ...Connect...

        /// <summary>
        /// Only stores the four values; no network call is made and nothing is checked.
        /// </summary>
        public void Connect(string address, int port, string userName, string password, string options)
        {
            IpAddress = address;
            PortNumber = port;
            UserName = userName;
            Password = password;
        }

        #endregion

        /// <summary>
        /// Returns a "name: value" line in the form WebHeaderCollection.Add accepts. For example,
        /// user "user" and password "pass" give "Authorization: Basic dXNlcjpwYXNz". ASCII encoding
        /// turns any non-ASCII character into '?'.
        /// </summary>
        internal string CreateCameraAuthorizationHeader(string CameraUserName, string CameraPassword)
        {
            return "Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(CameraUserName + ":" + CameraPassword));
        }

        #region ...FindCameras:

        public bool CanFindCameras()
        {
            return false;
        }

        public IList<ICamera> FindCameras()
        {
            return new List<ICamera>();
        }

        #endregion

        /// <summary>
        /// The camera keeps this system so that its requests use this header builder.
        /// </summary>
        public ICamera CreateCamera()
        {
            return new GenericCamera(this);
        }
    }
}
