/*
 * Reads, creates, updates and deletes DrawingConvertedGraphicRelationBase records through the
 * injected repository by passing it stored procedure names. The by-id procedure is used for single
 * reads, updates and deletes, and the get-all procedure for listing and creating. Delete with only
 * a connection chains ReadAll into the object overload of DeleteById, which calls the int
 * overload, so every removal ends in the same repository call.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class DrawingConvertedGraphicRelationWorker
    {
        /// <summary>
        /// Shared by every method, set once in the constructor and never replaced.
        /// </summary>
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="repository"></param>
        public DrawingConvertedGraphicRelationWorker(Storage.IRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// reads an existing converted drawing graphic  by id
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingConvertedId"></param>
        /// <returns></returns>
        public DrawingConvertedGraphicRelationBase ReadById(IRaSystemConnection connection, int drawingConvertedId)
        {
            List<DrawingConvertedGraphicRelationBase> myResult = _repository.ReadObjectsById<DrawingConvertedGraphicRelationBase>(connection, "SP_81_GetByIdDrawingConvertedGraphicRelations", drawingConvertedId);
            // A null result covers both no match and a duplicate match, so a caller cannot tell
            // those two cases apart.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }
        
        /// <summary>
        /// Reads all drawings converted  graphic 
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingConvertedGraphicRelationBase> ReadAll(IRaSystemConnection connection)
        {
            List<DrawingConvertedGraphicRelationBase> myResult = _repository.ReadObjects<DrawingConvertedGraphicRelationBase>(connection, "SP_81_GetAllDrawingConvertedGraphicRelations");
            return myResult;
        }

        public bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphicRelationBaseId)
        {
            return _repository.DeleteObjectById(connection, "SP_81_GetByIdDrawingConvertedGraphicRelations", drawingConvertedGraphicRelationBaseId);
        }

        public bool DeleteById(IRaSystemConnection connection, DrawingConvertedGraphicRelationBase drawingConvertedGraphicRelationBase)
        {
            // Takes the primary key from the object and forwards to the int overload, so both
            // overloads use the same stored procedure.
            return DeleteById(connection, drawingConvertedGraphicRelationBase.pkDrawingConvertedGraphicRelations);
        }

        public bool Delete(IRaSystemConnection connection)
        {
            // The full list is read once up front, so records added after this read are not
            // deleted by this call.
            List<DrawingConvertedGraphicRelationBase> myDrawingConvertedGraphicRelation = ReadAll(connection);

            foreach (DrawingConvertedGraphicRelationBase bDrawingConvertedGraphicRelation in myDrawingConvertedGraphicRelation)
            {
                // Stops at the first failed delete and returns false. Records before it stay
                // deleted and later ones are not tried; with three records where the second fails,
                // the first is gone and the third remains.
                if (!DeleteById(connection, bDrawingConvertedGraphicRelation))
                    return false;
            }
            // Also reached when the table is empty, so an empty table counts as success.
            return true;
        }


        /// <summary>
        /// updates an existing converted graphic drawing
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingConvertedGraphicRelationBase"></param>
        /// <returns></returns>
        public DrawingConvertedGraphicRelationBase Update(IRaSystemConnection connection, DrawingConvertedGraphicRelationBase drawingConvertedGraphicRelationBase)
        {

            return _repository.UpdateObject(connection, "SP_81_GetByIdDrawingConvertedGraphicRelations", drawingConvertedGraphicRelationBase, drawingConvertedGraphicRelationBase.pkDrawingConvertedGraphicRelations);
        }

        /// <summary>
        /// creates a new converted drawing graphic 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingConvertedGraphicRelationBase"></param>
        /// <returns></returns>
        public DrawingConvertedGraphicRelationBase Create(IRaSystemConnection connection, DrawingConvertedGraphicRelationBase drawingConvertedGraphicRelationBase)
        {
            return _repository.CreateObject(connection, "SP_81_GetAllDrawingConvertedGraphicRelations", drawingConvertedGraphicRelationBase);
        }
    }
}
