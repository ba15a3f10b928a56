/*
 * Data-access contract for the attendance areas placed on drawings, with the same read, create,
 * update and delete calls over an IRaSystemConnection as the other drawing-item contracts.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingAttendanceAreaDao
    {
        DrawingAttendanceArea ReadById(IRaSystemConnection connection, int drawingAttendanceAreaId);
        List<DrawingAttendanceArea> Read(IRaSystemConnection connection);
        List<DrawingAttendanceArea> ReadByDrawingId(IRaSystemConnection connection, int drawingId);
        DrawingAttendanceArea Update(IRaSystemConnection connection, DrawingAttendanceArea drawingAttendanceArea);
        bool Delete(IRaSystemConnection connection, int drawingAttendanceArea);
        DrawingAttendanceArea Create(IRaSystemConnection connection, DrawingAttendanceArea drawingAttendanceArea);
        /// <summary>
        /// Unlike the entity and int Delete overloads, this returns nothing, so a caller gets no
        /// bool to check.
        /// </summary>
        void DeleteByDrawingId(IRaSystemConnection connection, int drawingId);
        bool Delete(IRaSystemConnection connection, DrawingAttendanceArea drawingAttendanceArea);
    }
}
