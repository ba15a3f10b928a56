/*
 * Data-access contract for the cameras placed on drawings: read by id, by drawing or all, create,
 * update, and delete by entity, by int or by drawing, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.BusinessObjects.Video;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingCameraDao
    {
        DrawingCamera ReadById(IRaSystemConnection connection, int drawingCameraId);
        List<DrawingCamera> ReadByDrawingId(IRaSystemConnection connection, int drawingId);
        List<DrawingCamera> Read(IRaSystemConnection connection);
        DrawingCamera Update(IRaSystemConnection connection, DrawingCamera drawingCamera);
        DrawingCamera Create(IRaSystemConnection connection, DrawingCamera drawingCamera);
        bool Delete(IRaSystemConnection connection, DrawingCamera drawingCamera);
        bool Delete(IRaSystemConnection connection, int drawingCamera);
        /// <summary>
        /// Keyed by the drawing's id, not the camera's.
        /// </summary>
        bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId);
    }
}
