/*
 * Maps drawing attendance areas to and from the database through the injected
 * DrawingAttendanceAreaWorker and DrawingAttendanceAreaConverter. Reads convert the worker's
 * results straight to business objects. Create and Update send a converted copy to the worker,
 * then copy the key and RaStamp it returns onto the caller's instance, which is what they return.
 * Deleting by object reads only its Id and goes through the by-key overload, and deleting by
 * drawing returns nothing to the caller.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class DrawingAttendanceAreaDao : IDrawingAttendanceAreaDao
    {
        /// <summary>
        /// Access to drawing attendance area database table <see cref="DbClasses.DrawingAttendanceAreaBase"/>
        /// </summary>
        private readonly DrawingAttendanceAreaWorker _drawingAttendanceAreaWorker;

        public DrawingAttendanceAreaDao(DrawingAttendanceAreaWorker drawingAttendanceAreaWorker)
        {
            _drawingAttendanceAreaWorker = drawingAttendanceAreaWorker;
        }

        public DrawingAttendanceArea ReadById(IRaSystemConnection connection, int drawingAttendanceAreaId)
        {
            return DrawingAttendanceAreaConverter.ToBusiness(_drawingAttendanceAreaWorker.ReadById(connection,
                drawingAttendanceAreaId));
        }

        public List<DrawingAttendanceArea> Read(IRaSystemConnection connection)
        {
            return DrawingAttendanceAreaConverter.ToBusiness(_drawingAttendanceAreaWorker.Read(connection));
        }

        public List<DrawingAttendanceArea> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return DrawingAttendanceAreaConverter.ToBusiness(_drawingAttendanceAreaWorker.ReadByDrawingId(connection,
                drawingId));
        }

        public DrawingAttendanceArea Update(IRaSystemConnection connection, DrawingAttendanceArea drawingAttendanceArea)
        {
            var updatedBase =
                _drawingAttendanceAreaWorker.Update(connection, DrawingAttendanceAreaConverter.ToBase(drawingAttendanceArea));

            // Only the stamp is refreshed; the other fields stay as the caller set them.
            drawingAttendanceArea.ChangedTimeStamp = updatedBase.RaStamp;
            return drawingAttendanceArea;
        }

        public bool Delete(IRaSystemConnection connection, int drawingAttendanceArea)
        {
            return _drawingAttendanceAreaWorker.Delete(connection, drawingAttendanceArea);
        }

        public DrawingAttendanceArea Create(IRaSystemConnection connection, DrawingAttendanceArea drawingAttendanceArea)
        {
            var createdBase =
                _drawingAttendanceAreaWorker.Create(connection, DrawingAttendanceAreaConverter.ToBase(drawingAttendanceArea));

            // The database key replaces the caller's Id, so the same object can then be passed to
            // Delete, which works from Id alone.
            drawingAttendanceArea.Id = createdBase.PkDrawingAttendanceArea;
            drawingAttendanceArea.ChangedTimeStamp = createdBase.RaStamp;
            return drawingAttendanceArea;
        }

        public void DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            _drawingAttendanceAreaWorker.DeleteByDrawingId(connection, drawingId);
        }

        public bool Delete(IRaSystemConnection connection, DrawingAttendanceArea drawingAttendanceArea)
        {
            // Only Id is read, so an object whose Id was never set by Create deletes by whatever
            // value it holds.
            return Delete(connection, drawingAttendanceArea.Id);
        }
    }
}
