namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using DataAccessContract;
    using DbClasses;
    using DrawingConverters;
    using Storage;
    using VideoSystem = BusinessObjects.Video.VideoSystem;
    using Camera = BusinessObjects.Video.Camera;


    /// <summary>
    /// Video recorders and cameras are read from the same CameraBase rows; the converters decide
    /// whether a row becomes a video system or a camera.
    /// </summary>
    public class VideoSystemDao : IVideoSystemDao
    {
        private const string SpGetAllDvrWithCameraCountOrderName = "SP_45_Get_All_DVR_With_CameraCount_Order_Name";
        private const string SpGetByParentOrderCameraid = "SP_45_Get_By_Parent_Order_CameraId";
        private const string SpGetByIndex = "SP_45_Get_By_Index";
        private readonly IRepository _repository;

        public VideoSystemDao(IRepository repository)
        {
            _repository = repository;
        }

        #region IVideoSystemDao Members

        /// <summary>
        /// Gets all videosystems (DVRs)
        /// </summary>
        /// <param name="connection">The system connection</param>
        /// <returns>A list of videosystems</returns>
        public List<VideoSystem> GetVideoSystems(IRaSystemConnection connection)
        {
            // The stored procedure named here returns recorders ordered by name, including camera
            // counts.
            return _repository.ReadObjects<CameraBase>(connection, SpGetAllDvrWithCameraCountOrderName).Select(
                CameraConverter.ToVideoSystem).ToList();
        }

        /// <summary>
        /// Gets the videosystem specified by a videosystem id
        /// </summary>
        /// <param name="connection">The system connection</param>
        /// <param name="videoSystemId">The videosystem id</param>
        /// <returns>A videosystem</returns>
        public VideoSystem GetVideoSystem(IRaSystemConnection connection, int videoSystemId)
        {
            // The same lookup by index serves both recorders and cameras. If no single row
            // matches, the null result is passed to ToVideoSystem, and the result depends on that
            // converter.
            return ReadCameraOrVideoSystemById(connection, videoSystemId).ToVideoSystem();
        }

        /// <summary>
        /// Gets the cameras specified by a a videosystem
        /// </summary>
        /// <param name="connection">The system connection</param>
        /// <param name="videoSystem">The videosystem</param>
        /// <returns>A list of cameras</returns>
        public List<Camera> GetCameras(IRaSystemConnection connection, VideoSystem videoSystem)
        {
            // Cameras are read by the parent recorder's Id, ordered by camera id; videoSystem must
            // not be null.
            return _repository
                .ReadObjectsById<CameraBase>(connection, SpGetByParentOrderCameraid, videoSystem.Id)
                .Select(CameraConverter.ToCamera).ToList();
        }

        /// <summary>
        /// Gets the camera specified by a cameraid
        /// </summary>
        /// <param name="connection">The system connection</param>
        /// <param name="cameraId">The camera id</param>
        /// <returns>A camera</returns>
        public Camera GetCamera(IRaSystemConnection connection, int cameraId)
        {
            return ReadCameraOrVideoSystemById(connection, cameraId).ToCamera();
        }

        public List<Camera> GetAllCameras(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<CameraBase>(connection, "SP_45_Get_All_Chronological").Select(
               CameraConverter.ToCamera).ToList();
        }

        #endregion

        /// <summary>
        /// Returns null unless exactly one row matches the index.
        /// </summary>
        private CameraBase ReadCameraOrVideoSystemById(IRaSystemConnection connection, int cameraId)
        {
            var cameras = _repository.ReadObjectsById<CameraBase>(connection, SpGetByIndex, cameraId);

            if (cameras.Count != 1)
                return null;

            return cameras.First();
        }
    }
}
