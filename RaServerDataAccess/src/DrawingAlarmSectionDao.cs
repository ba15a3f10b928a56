/*
 * Reads and writes drawing alarm sections through the injected DrawingAlarmSectionWorker,
 * converting in both directions with DrawingAlarmSectionConverter. The converter is reached
 * through DrawingConverters relative to the enclosing namespace, because no using directive brings
 * it in. Create and Update write the database key and change stamp back onto the caller's object
 * and return that same instance. The three delete paths return the worker's bool.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class DrawingAlarmSectionDao : IDrawingAlarmSectionDao
    {
        private readonly DrawingAlarmSectionWorker _drawingAlarmSectionWorker;

        public DrawingAlarmSectionDao(DrawingAlarmSectionWorker drawingAlarmSectionWorker)
        {
            _drawingAlarmSectionWorker = drawingAlarmSectionWorker;
        }

        public DrawingAlarmSection ReadById(IRaSystemConnection connection, int drawingAlarmSectionId)
        {
            return DrawingConverters.DrawingAlarmSectionConverter.ToBusiness(_drawingAlarmSectionWorker.Read(connection, drawingAlarmSectionId));
        }

        public List<DrawingAlarmSection> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return DrawingConverters.DrawingAlarmSectionConverter.ToBusiness(_drawingAlarmSectionWorker.ReadByDrawingId(connection, drawingId));
        }

        public List<DrawingAlarmSection> Read(IRaSystemConnection connection)
        {
            return DrawingConverters.DrawingAlarmSectionConverter.ToBusiness(_drawingAlarmSectionWorker.Read(connection));
        }

        public DrawingAlarmSection Update(IRaSystemConnection connection, DrawingAlarmSection drawingAlarmSection)
        {
            var updatedData = _drawingAlarmSectionWorker.Update(connection, DrawingConverters.DrawingAlarmSectionConverter.ToBase(drawingAlarmSection));
            // Only the change stamp is taken from the updated row; the rest of the returned object
            // is what the caller passed in.
            drawingAlarmSection.ChangedTimeStamp = updatedData.RaStamp;
            return drawingAlarmSection;
        }


        public bool Delete(IRaSystemConnection connection, DrawingAlarmSection drawingAlarmSection)
        {
            return _drawingAlarmSectionWorker.Delete(connection, DrawingConverters.DrawingAlarmSectionConverter.ToBase(drawingAlarmSection));
        }

        public bool Delete(IRaSystemConnection connection, int drawingAlarmSection)
        {
            // Deletes by key alone, with no conversion, unlike the overload above that first
            // builds the base object.
            return _drawingAlarmSectionWorker.Delete(connection, drawingAlarmSection);
        }

        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return _drawingAlarmSectionWorker.DeleteByDrawingId(connection, drawingId);
        }

        public DrawingAlarmSection Create(IRaSystemConnection connection, DrawingAlarmSection drawingAlarmSection)
        {
            var createdData = _drawingAlarmSectionWorker.Create(connection, DrawingConverters.DrawingAlarmSectionConverter.ToBase(drawingAlarmSection));
            // PkDrawingSection of the created row replaces whatever Id the caller set, so the
            // returned instance now carries the database key.
            drawingAlarmSection.Id = createdData.PkDrawingSection;
            drawingAlarmSection.ChangedTimeStamp = createdData.RaStamp;
            return drawingAlarmSection;
        }
    }
}
