/*
 * Reads and writes drawing alarm areas by passing each call to the injected DrawingAlarmAreaWorker
 * and translating between business and database objects with DrawingAlarmAreaConverter. Reads
 * convert whatever the worker returns, and writes convert the business object to its base form
 * first. After Create or Update, the caller's own object is changed in place and returned, so the
 * database key and stamp flow back to it. Deletes pass the worker's bool straight through.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class DrawingAlarmAreaDao : IDrawingAlarmAreaDao
    {
        private readonly DrawingAlarmAreaWorker _drawingAlarmAreaWorker;

        public DrawingAlarmAreaDao(DrawingAlarmAreaWorker drawingAlarmAreaWorker)
        {
            _drawingAlarmAreaWorker = drawingAlarmAreaWorker;
        }

        public DrawingAlarmArea ReadById(IRaSystemConnection connection, int drawingAlarmAreaId)
        {
            return DrawingAlarmAreaConverter.ToBusiness(_drawingAlarmAreaWorker.Read(connection, drawingAlarmAreaId));
        }

        public List<DrawingAlarmArea> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return DrawingAlarmAreaConverter.ToBusiness(_drawingAlarmAreaWorker.ReadByDrawingId(connection, drawingId));
        }

        public List<DrawingAlarmArea> Read(IRaSystemConnection connection)
        {
            return DrawingAlarmAreaConverter.ToBusiness(_drawingAlarmAreaWorker.Read(connection));
        }

        public DrawingAlarmArea Update(IRaSystemConnection connection, DrawingAlarmArea drawingAlarmArea)
        {
            // Only RaStamp is copied back from the updated row; every other field of the returned
            // object keeps the value the caller passed in.
            var updatedAlarmArea = _drawingAlarmAreaWorker.Update(connection, DrawingAlarmAreaConverter.ToBase(drawingAlarmArea));
            drawingAlarmArea.ChangedTimeStamp = updatedAlarmArea.RaStamp;
            return drawingAlarmArea;
        }

        public DrawingAlarmArea Create(IRaSystemConnection connection, DrawingAlarmArea drawingAlarmArea)
        {
            var createdAlarmArea = _drawingAlarmAreaWorker.Create(connection, DrawingAlarmAreaConverter.ToBase(drawingAlarmArea));
            // The key comes from the created row's PkDrawingZone, so any Id set beforehand is
            // overwritten; an Id of 0, for example, becomes the database key.
            drawingAlarmArea.Id = createdAlarmArea.PkDrawingZone;
            drawingAlarmArea.ChangedTimeStamp = createdAlarmArea.RaStamp;
            return drawingAlarmArea;
        }

        public bool Delete(IRaSystemConnection connection, DrawingAlarmArea drawingAlarmArea)
        {
            return _drawingAlarmAreaWorker.Delete(connection, DrawingAlarmAreaConverter.ToBase(drawingAlarmArea));
        }

        public bool Delete(IRaSystemConnection connection, int drawingAlarmAreaId)
        {
            return _drawingAlarmAreaWorker.Delete(connection, drawingAlarmAreaId);
        }

        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return _drawingAlarmAreaWorker.DeleteByDrawingId(connection, drawingId);
        }
    }
}
