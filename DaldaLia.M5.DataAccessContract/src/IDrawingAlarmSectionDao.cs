/*
 * Data-access contract for the alarm sections placed on drawings: read one by id, all of them or
 * those of one drawing, and create, update and delete them. Each call takes the
 * IRaSystemConnection it runs on.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingAlarmSectionDao
    {
        DrawingAlarmSection ReadById(IRaSystemConnection connection, int drawingAlarmSectionId);
        List<DrawingAlarmSection> ReadByDrawingId(IRaSystemConnection connection, int drawingId);
        List<DrawingAlarmSection> Read(IRaSystemConnection connection);
        DrawingAlarmSection Update(IRaSystemConnection connection, DrawingAlarmSection drawingAlarmSection);
        bool Delete(IRaSystemConnection connection, DrawingAlarmSection drawingAlarmSection);
        bool Delete(IRaSystemConnection connection, int drawingAlarmSection);
        /// <summary>
        /// Deletes by drawing id rather than by section, unlike the two Delete overloads.
        /// </summary>
        bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId);
        DrawingAlarmSection Create(IRaSystemConnection connection, DrawingAlarmSection drawingAlarmSection);
    }
}
