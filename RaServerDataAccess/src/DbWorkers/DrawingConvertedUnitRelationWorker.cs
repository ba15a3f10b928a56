/*
 * Reads, creates, updates and deletes DrawingConvertedUnitRelationBase records through the
 * repository, each method naming a fixed stored procedure. Besides lookup by key, a relation can
 * be found by its drawing id and unit id pair. Delete clears every record by reading them all and
 * deleting each in turn with the single-record overload.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class DrawingConvertedUnitRelationWorker
    {
        private readonly IRepository _repository;

        public DrawingConvertedUnitRelationWorker(IRepository repository)
        {
            _repository = repository;
        }

        public DrawingConvertedUnitRelationBase ReadById(IRaSystemConnection connection,int drawingConvertedGraphicBaseId)
        {
            // Null unless exactly one row matches the key.
            var result =
                _repository.ReadObjectsById<DrawingConvertedUnitRelationBase>(connection,
                    "SP_80_GetByIdDrawingConvertedUnitRelations", drawingConvertedGraphicBaseId);
            return result.Count != 1 ? null : result[0];
        }

        public DrawingConvertedUnitRelationBase ReadByRelation(IRaSystemConnection connection, int drawingId, int unitId)
        {
            // The list order, drawingId then unitId, is the order handed to ReadObjectsByParams. A
            // pair matching no row, or several rows, gives null.
            var result =
                _repository.ReadObjectsByParams<DrawingConvertedUnitRelationBase>(connection,
                    "SP_80_GetByDrawingUnitDrawingConvertedUnitRelations", new List<object>{drawingId,unitId});
            return result.Count != 1 ? null : result[0];
        }


        public List<DrawingConvertedUnitRelationBase> ReadAll(IRaSystemConnection connection)
        {
            // Delete walks this list.
            return _repository.ReadObjects<DrawingConvertedUnitRelationBase>(connection, "SP_80_GetAllDrawingConvertedUnitRelations");
        }

        public bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphicBaseId)
        {
            return _repository.DeleteObjectById(connection, "SP_80_GetByIdDrawingConvertedUnitRelations", drawingConvertedGraphicBaseId);
        }
     
        public bool DeleteById(IRaSystemConnection connection, DrawingConvertedUnitRelationBase drawingConvertedUnitRelationBase)
        {
            // Keyed on pkDrawingConvertedUnitRelations; the rest of the object is not read.
            return DeleteById(connection, drawingConvertedUnitRelationBase.pkDrawingConvertedUnitRelations);
        }

        public bool Delete(IRaSystemConnection connection)
        {
            // Each record is deleted separately. The first false result ends the loop and returns
            // false; earlier deletions stay in place and later records are left untouched. With no
            // records, the result is true.
            foreach (var t in ReadAll(connection))
            {
                if (!DeleteById(connection, t)) return false;
            }
            return true;
        }

        public DrawingConvertedUnitRelationBase Update(IRaSystemConnection connection, DrawingConvertedUnitRelationBase drawingConvertedUnitRelationBase)
        {
            return _repository.UpdateObject(connection, "SP_80_GetByIdDrawingConvertedUnitRelations", drawingConvertedUnitRelationBase, drawingConvertedUnitRelationBase.pkDrawingConvertedUnitRelations);
        }

        public DrawingConvertedUnitRelationBase Create(IRaSystemConnection connection, DrawingConvertedUnitRelationBase drawingConvertedUnitRelationBase)
        {
            // Unlike Update, no key argument is passed.
            return _repository.CreateObject(connection, "SP_80_GetAllDrawingConvertedUnitRelations", drawingConvertedUnitRelationBase);
        }
    }
}
