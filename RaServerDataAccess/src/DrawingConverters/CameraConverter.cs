/*
 * Converts between the CameraBase database row and two business types, Camera and VideoSystem, so
 * one row type carries both cameras and video systems. Camera mapping uses CameraId, URL, Active
 * and FkParent, while video system mapping uses Type, IpAddress and Port; PkId, Name, Options and
 * RaStamp are shared by both. The row-to-business methods are extension methods that return null
 * for a null row, and the ToCameraBase overloads are plain static calls chosen by argument type.
 */
using System;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.OptionHelper;
using DaldaLia.M5.BusinessObjects.Video;

namespace DaldaLia.M5.RaServerDataAccess.DrawingConverters
{
    public static class CameraConverter
    {
        /// <summary>
        ///     Maps a CameraBase to its business type Camera.
        /// </summary>
        public static Camera ToCamera(this CameraBase cameraBase)
        {
            if(cameraBase == null) return null;
            // Active is an int column: any nonzero value reads as enabled, so 2 becomes true,
            // while ToCameraBase writes back only 1 or 0.
            var camera = new Camera
            {
                Id = cameraBase.PkId,
                CameraId = cameraBase.CameraId,
                Name = cameraBase.Name,
                Options = cameraBase.Options,
                URL = cameraBase.URL,
                IsEnabled = cameraBase.Active != 0,
                VideoSystemId = cameraBase.FkParent
            };
            camera.ChangedTimeStamp = cameraBase.RaStamp;
            return camera;
        }

        /// <summary>
        ///     Maps a Camera to its database type CameraBase.
        /// </summary>
        public static CameraBase ToCameraBase(Camera camera)
        {
            if (camera == null) return null;
            // VideoSystemId is kept in FkParent, a column that ToCameraBase(VideoSystem) never
            // sets.
            return new CameraBase
            {
                PkId = camera.Id,
                CameraId = camera.CameraId,
                Name = camera.Name,
                Active = (camera.IsEnabled) ? 1 : 0,
                FkParent = camera.VideoSystemId,
                RaStamp = camera.ChangedTimeStamp,
                Options = camera.Options,
                URL = camera.URL
            };
        }
        public static VideoSystem ToVideoSystem(this CameraBase cameraBase)
        {
            if(cameraBase == null) return null;
            var videoSystem = new VideoSystem
            {
                Id = cameraBase.PkId,
                Name = cameraBase.Name,
                Type = cameraBase.Type,
                IpAddress = cameraBase.IpAddress,
                PortNumber = cameraBase.Port,
                ConfigurationOptions = cameraBase.Options                
            };
            videoSystem.ChangedTimeStamp = cameraBase.RaStamp;
            return videoSystem;
        }

        public static CameraBase ToCameraBase(VideoSystem videoSystem)
        {
            if (videoSystem == null) return null;
            // The camera-only columns CameraId, URL, Active and FkParent are left at their
            // CameraBase defaults here.
            return new CameraBase
            {
                PkId = videoSystem.Id,
                Name = videoSystem.Name,
                Type = videoSystem.Type,
                IpAddress = videoSystem.IpAddress,
                Port = videoSystem.PortNumber,
                Options = videoSystem.ConfigurationOptions,
                RaStamp = videoSystem.ChangedTimeStamp
            };
        }
    }
}
