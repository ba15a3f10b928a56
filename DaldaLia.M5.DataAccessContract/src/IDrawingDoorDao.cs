/*
 * Data-access contract for the doors placed on drawings: create, read by id, by drawing or all,
 * update, and delete by entity, int or drawing, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingDoorDao
    {
        DrawingDoor Create(IRaSystemConnection connection, DrawingDoor drawingDoor);
        DrawingDoor ReadById(IRaSystemConnection connection, int drawingDoorId);
        List<DrawingDoor> Read(IRaSystemConnection connection);
        List<DrawingDoor> ReadByDrawingId(IRaSystemConnection connection, int drawingId);
        DrawingDoor Update(IRaSystemConnection connection, DrawingDoor drawingDoor);
        bool Delete(IRaSystemConnection connection, DrawingDoor drawingDoor);
        bool Delete(IRaSystemConnection connection, int drawingDoor);
        /// <summary>
        /// Keyed by the drawing's id, not the door's.
        /// </summary>
        bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId);
    }
}
