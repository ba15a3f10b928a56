using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// worker for the camera table
    /// </summary>
    public class DrawingCameraWorker
    {
        /// <summary>
        /// Data access for cameras placed on drawings.
        /// </summary>
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="repository"></param>
        public DrawingCameraWorker(Storage.IRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// reads all cameras on one drawing
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingId"></param>
        /// <returns></returns>
        public List<DrawingCameraBase> ReadDrawingCamerasByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            // Returns every camera on the drawing. The list may be empty, and null is never turned
            // into a result here.
            return _repository.ReadObjectsById<DrawingCameraBase>(connection, "SP_73_GetAllDrawingCamerasByDrawingId", drawingId);
        }

        /// <summary>
        /// reads an existing camera by id
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="cameraId"></param>
        /// <returns></returns>
        public DrawingCameraBase ReadDrawingCameraById(IRaSystemConnection connection, int cameraId)
        {
            // Null comes back when no camera matches the id or when more than one does.
            List<DrawingCameraBase> myResult = _repository.ReadObjectsById<DrawingCameraBase>(connection, "SP_73_GetDrawingCameraById", cameraId);
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }




        /// <summary>
        /// reads all drawing cameras
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingCameraBase> Read(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingCameraBase>(connection, "SP_73_GetDrawingCameras");
        }
        
        /// <summary>
        /// updates an existing drawing camera
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="camera"></param>
        /// <returns></returns>
        public DrawingCameraBase Update(IRaSystemConnection connection, DrawingCameraBase camera)
        {
            // Updates the row keyed by the camera's PkDrawingCamera.
            return _repository.UpdateObject(connection, "SP_73_GetDrawingCameraById", camera, camera.PkDrawingCamera);
        }

        /// <summary>
        /// writes an new camera
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="camera"></param>
        /// <returns></returns>
        public DrawingCameraBase Create(IRaSystemConnection connection, DrawingCameraBase camera)
        {
            // Create is handed the get-all procedure name. The repository picks the operation.
            return _repository.CreateObject(connection, "SP_73_GetDrawingCameras", camera);
        }

        public bool Delete(IRaSystemConnection connection, DrawingCameraBase camera)
        {
            // Calls the key-based overload with the camera's primary key.
            return Delete(connection, camera.PkDrawingCamera);
        }

        public bool Delete(IRaSystemConnection connection, int cameraId)
        {
            return _repository.DeleteObjectById(connection, "SP_73_GetDrawingCameraById", cameraId);
        }

        /// <summary>
        /// Deletes by drawing, so every camera on that drawing goes, using the by-drawing procedure
        /// name.
        /// </summary>
        public bool DeleteByDrwaingId(IRaSystemConnection connection, int drawingId)
        {
            return _repository.DeleteObjectById(connection, "SP_73_GetAllDrawingCamerasByDrawingId", drawingId);
        }

    }
}
