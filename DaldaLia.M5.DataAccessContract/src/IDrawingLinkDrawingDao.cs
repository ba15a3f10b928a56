/*
 * Data-access contract for DrawingLinkDrawing items placed on drawings: read by id, by drawing or
 * all, create, update, and delete by entity, id or drawing, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingLinkDrawingDao
    {
        DrawingLinkDrawing ReadById(IRaSystemConnection connection, int drawingLinkDrawingId);
        List<DrawingLinkDrawing> ReadByDrawingId(IRaSystemConnection connection, int drawingId);
        List<DrawingLinkDrawing> Read(IRaSystemConnection connection);
        DrawingLinkDrawing Update(IRaSystemConnection connection, DrawingLinkDrawing drawingLinkDrawing);
        bool Delete(IRaSystemConnection connection, DrawingLinkDrawing drawingLinkDrawing);
        bool Delete(IRaSystemConnection connection, int drawingLinkDrawingId);
        /// <summary>
        /// Keyed by the drawing's id rather than the link's.
        /// </summary>
        bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId);
        DrawingLinkDrawing Create(IRaSystemConnection connection, DrawingLinkDrawing drawingLinkDrawing);
    }
}
