/*
 * Wraps a DrawingUnitRelationWorker, converting between business relations and their base rows
 * with DrawingUnitRelationConverter on the way in and out. Create and Update return the worker's
 * result converted back, so fields the worker sets show up in what callers receive. Delete with no
 * id builds on Read and DeleteById to remove every relation one at a time.
 */
namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using DataAccessContract;
    using DbWorkers;
    using RaServerDataAccess.Converters;

    using BusinessObject = BusinessObjects.DrawingUnitRelation;

    public class DrawingUnitRelationDao : IDrawingUnitRelationDao
    {
        private readonly DrawingUnitRelationWorker _drawingUnitRelationWorker;

        public DrawingUnitRelationDao(DrawingUnitRelationWorker drawingUnitRelationWorker)
        {
            _drawingUnitRelationWorker = drawingUnitRelationWorker;
        }

        public BusinessObject ReadById(IRaSystemConnection connection, int drawingUnitRelationId)
        {
            return DrawingUnitRelationConverter.ToBusiness(_drawingUnitRelationWorker.ReadById(connection, drawingUnitRelationId));
        }

        public List<BusinessObject> Read(IRaSystemConnection connection)
        {
            return DrawingUnitRelationConverter.ToBusiness(_drawingUnitRelationWorker.Read(connection));
        }

        public int GetRelationStatus(IRaSystemConnection connection, int drawingId, int unitNumber, System.DateTime unitLastChanged)
        {
            // Only the RelationStatus number of the worker's result is passed back; the rest of
            // the returned object is dropped.
            return _drawingUnitRelationWorker.GetRelationStatus(connection, drawingId, unitNumber, unitLastChanged).RelationStatus;
        }

        public BusinessObject Update(IRaSystemConnection connection, BusinessObject drawingUnitRelation)
        {
            return DrawingUnitRelationConverter.ToBusiness(
                _drawingUnitRelationWorker.Update(connection, DrawingUnitRelationConverter.ToBase(drawingUnitRelation)));
        }

        public bool DeleteById(IRaSystemConnection connection, BusinessObject drawingUnitRelation)
        {
            // The business object is converted to its base form only to take its
            // PkDrawingUnitRelation key; nothing else in it affects the delete.
            return _drawingUnitRelationWorker.DeleteById(connection, DrawingUnitRelationConverter.ToBase(drawingUnitRelation).PkDrawingUnitRelation);
        }

        public bool DeleteById(IRaSystemConnection connection, int drawingUnitRelation)
        {
            return _drawingUnitRelationWorker.DeleteById(connection, drawingUnitRelation);
        }

        public BusinessObject Create(IRaSystemConnection connection, BusinessObject drawingUnitRelation)
        {
            return DrawingUnitRelationConverter.ToBusiness(
                _drawingUnitRelationWorker.Create(connection, DrawingUnitRelationConverter.ToBase(drawingUnitRelation)));
        }

        public bool Delete(IRaSystemConnection connection)
        {
            // Stops at the first relation whose delete returns false and reports false; relations
            // deleted before it are not restored here. With no relations the loop is skipped and
            // true is returned.
            foreach (var c in Read(connection))
            {
                if (!DeleteById(connection, c))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
