/*
 * Data-access contract for drawing item icons: read by id or all, create, update, and delete by
 * entity or int, each over an IRaSystemConnection. Unlike the alarm-section, camera and door
 * contracts, it has no per-drawing read or delete.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingItemIconDao
    {
        DrawingItemIcon ReadById(IRaSystemConnection connection, int drawingItemIconId);
        List<DrawingItemIcon> Read(IRaSystemConnection connection);
        DrawingItemIcon Update(IRaSystemConnection connection, DrawingItemIcon drawingItemIcon);
        bool Delete(IRaSystemConnection connection, int drawingItemIcon);
        bool Delete(IRaSystemConnection connection, DrawingItemIcon drawingItemIcon);
        DrawingItemIcon Create(IRaSystemConnection connection, DrawingItemIcon drawingItemIcon);
    }
}
