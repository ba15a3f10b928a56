/*
 * Read-only contract for video systems and their cameras: systems all or by id, cameras of one
 * system, by id or all, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Video;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IVideoSystemDao
    {
        List<VideoSystem> GetVideoSystems(IRaSystemConnection connection);
        VideoSystem GetVideoSystem(IRaSystemConnection connection, int videoSystemId);
        List<Camera> GetCameras(IRaSystemConnection connection, VideoSystem videoSystem);
        Camera GetCamera(IRaSystemConnection connection, int cameraId);
        List<Camera> GetAllCameras(IRaSystemConnection connection);
    }
}
