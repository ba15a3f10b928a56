/*
 * Declares reading, creating, updating and deleting the alarm areas placed on drawings, over an
 * IRaSystemConnection; the deletes return a bool.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingAlarmAreaDao
    {
        DrawingAlarmArea ReadById(IRaSystemConnection connection, int drawingAlarmAreaId);
        List<DrawingAlarmArea> ReadByDrawingId(IRaSystemConnection connection, int drawingId);
        List<DrawingAlarmArea> Read(IRaSystemConnection connection);
        DrawingAlarmArea Update(IRaSystemConnection connection, DrawingAlarmArea drawingAlarmArea);
        DrawingAlarmArea Create(IRaSystemConnection connection, DrawingAlarmArea drawingAlarmArea);
        bool Delete(IRaSystemConnection connection, DrawingAlarmArea drawingAlarmArea);
        bool Delete(IRaSystemConnection connection, int drawingAlarmAreaId);
        /// <summary>
        /// Takes a drawing id rather than an item id, the counterpart of ReadByDrawingId beside the
        /// per-item Delete overloads.
        /// </summary>
        bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId);
    }
}
