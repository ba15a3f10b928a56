/*
 * Handles DrawingConvertedGraphicBase records through the repository: reading one by key or all of
 * them, creating, updating and deleting. The Delete overload without a record builds on ReadAll
 * and the single-record delete. It removes records one at a time, in the order ReadAll returns
 * them.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;
namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class DrawingConvertedGraphicWorker
    {

        private readonly IRepository _repository;

        public DrawingConvertedGraphicWorker(IRepository repository)
        {
            _repository = repository;
        }

        public DrawingConvertedGraphicBase ReadById(IRaSystemConnection connection, int drawingConvertedGraphicBaseId)
        {
            var result = _repository.ReadObjectsById<DrawingConvertedGraphicBase>(connection, "SP_79_GetByIdDrawingConvertedGraphics", drawingConvertedGraphicBaseId);
            // Zero rows and several rows both give null; only a single match is returned.
            return result.Count != 1 ? null : result[0];
        }


        public List<DrawingConvertedGraphicBase> ReadAll(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingConvertedGraphicBase>(connection, "SP_79_GetAllDrawingConvertedGraphics");
        }

        public bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphicBaseId)
        {
            return _repository.DeleteObjectById(connection, "SP_79_GetByIdDrawingConvertedGraphics", drawingConvertedGraphicBaseId);
        }
     
        public bool DeleteById(IRaSystemConnection connection, DrawingConvertedGraphicBase drawingConvertedGraphicBase)
        {
            // Uses the lower-case pkDrawingConvertedGraphics field as the key, as Update does.
            return DeleteById(connection, drawingConvertedGraphicBase.pkDrawingConvertedGraphics);
        }

        public bool Delete(IRaSystemConnection connection)
        {
            // Stops at the first delete that reports false and returns false. Records removed
            // before it are not restored by this method, and later records are not tried. An empty
            // ReadAll result gives true.
            foreach (var dgc  in ReadAll(connection))
            {
                if (!DeleteById(connection,dgc)) return false;
            }
            return true;
        }

        public DrawingConvertedGraphicBase Update(IRaSystemConnection connection, DrawingConvertedGraphicBase drawingConvertedGraphicBase)
        {
            // The key passed is pkDrawingConvertedGraphics, so it must be filled in before
            // calling.
            return _repository.UpdateObject(connection, "SP_79_GetByIdDrawingConvertedGraphics", drawingConvertedGraphicBase, drawingConvertedGraphicBase.pkDrawingConvertedGraphics);
        }

        public DrawingConvertedGraphicBase Create(IRaSystemConnection connection, DrawingConvertedGraphicBase drawingConvertedGraphicBase)
        {
            return _repository.CreateObject(connection, "SP_79_GetAllDrawingConvertedGraphics", drawingConvertedGraphicBase);
        }

    }
}
