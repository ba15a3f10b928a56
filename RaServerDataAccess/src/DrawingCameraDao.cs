/*
 * Reads and writes drawing cameras through the injected DrawingCameraWorker, converting with
 * DrawingCameraConverter in both directions. Lookups by key or by drawing call the worker's
 * ReadDrawingCameraById and ReadDrawingCamerasByDrawingId. Create and Update change the caller's
 * object in place with the key and RaStamp the worker returns and hand back that same instance.
 * Each delete returns the worker's bool unchanged.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;
using DaldaLia.M5.RaServerDataAccess.DrawingConverters;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class DrawingCameraDao : IDrawingCameraDao
    {
        /// <summary>
        /// Access to BM_100 database table DrawingCamera
        /// </summary>
        private readonly DrawingCameraWorker _drawingCameraWorker;

        public DrawingCameraDao(DrawingCameraWorker drawingCameraWorker)
        {
            _drawingCameraWorker = drawingCameraWorker;
        }
        public DrawingCamera ReadById(IRaSystemConnection connection, int drawingCameraId)
        {
            return DrawingCameraConverter.ToBusiness(_drawingCameraWorker.ReadDrawingCameraById(connection, drawingCameraId));
        }

        public List<DrawingCamera> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return DrawingCameraConverter.ToBusiness(_drawingCameraWorker.ReadDrawingCamerasByDrawingId(connection, drawingId));
        }

        public List<DrawingCamera> Read(IRaSystemConnection connection)
        {
            return DrawingCameraConverter.ToBusiness(_drawingCameraWorker.Read(connection));
        }

        public DrawingCamera Update(IRaSystemConnection connection, DrawingCamera drawingCamera)
        {
            var updatedBase = _drawingCameraWorker.Update(connection, DrawingCameraConverter.ToBase(drawingCamera));
            // Only RaStamp is taken from the updated base object; the rest of the returned camera
            // is what the caller passed.
            drawingCamera.ChangedTimeStamp = updatedBase.RaStamp;
            return drawingCamera;
        }

        public DrawingCamera Create(IRaSystemConnection connection, DrawingCamera drawingCamera)
        {
            var createdBase = _drawingCameraWorker.Create(connection, DrawingCameraConverter.ToBase(drawingCamera));
            // PkDrawingCamera from the created row overwrites any Id the caller set beforehand.
            drawingCamera.Id = createdBase.PkDrawingCamera;
            drawingCamera.ChangedTimeStamp = createdBase.RaStamp;
            return drawingCamera;
        }

        public bool Delete(IRaSystemConnection connection, DrawingCamera drawingCamera)
        {
            return _drawingCameraWorker.Delete(connection, DrawingCameraConverter.ToBase(drawingCamera));
        }

        /// <summary>
        /// Deletes by key without building a base object first.
        /// </summary>
        public bool Delete(IRaSystemConnection connection, int drawingCamera)
        {
            return _drawingCameraWorker.Delete(connection, drawingCamera);
        }

        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            // Passes the drawing key to the worker's DeleteByDrwaingId and returns its bool as is.
            return _drawingCameraWorker.DeleteByDrwaingId(connection, drawingId);
        }
    }
}
