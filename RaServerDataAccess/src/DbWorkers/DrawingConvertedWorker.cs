/*
 * Handles DrawingConvertedBase records through the injected repository. It names the by-id stored
 * procedure for single reads, updates and deletes, and the get-all procedure for listing and
 * creating. The connection-only Delete lists all records with ReadAll and removes them one by one
 * through DeleteById, stopping at the first failure.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class DrawingConvertedWorker
    {
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="repository"></param>
        public DrawingConvertedWorker(Storage.IRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// reads an existing converted drawing by id
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingConvertedId"></param>
        /// <returns></returns>
        public DrawingConvertedBase ReadById(IRaSystemConnection connection, int drawingConvertedId)
        {
            List<DrawingConvertedBase> myResult = _repository.ReadObjectsById<DrawingConvertedBase>(connection, "SP_78_GetByIdDrawingConverted", drawingConvertedId);
            // Returns null unless exactly one row comes back, so an unknown id and a duplicated id
            // look the same to the caller.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }
       
        /// <summary>
        /// returns all converted drawings
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingConvertedBase> ReadAll(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingConvertedBase>(connection, "SP_78_GetAllDrawingConverted");
        }

        public bool DeleteById(IRaSystemConnection connection, int drawingConvertedId)
        {
            return _repository.DeleteObjectById(connection, "SP_78_GetByIdDrawingConverted", drawingConvertedId);
        }

        public bool DeleteById(IRaSystemConnection connection, DrawingConvertedBase  drawingConvertedBase)
        {
            // Delegates to the int overload using pkDrawingConverted, so the object is only needed
            // for its key.
            return DeleteById(connection, drawingConvertedBase.pkDrawingConverted);
        }

        public bool Delete(IRaSystemConnection connection)
        {
            List<DrawingConvertedBase> myDrawingConverted = ReadAll(connection);

            foreach (DrawingConvertedBase bDrawingConverted in myDrawingConverted)
            {
                // Returning at the first false leaves earlier records deleted and later ones
                // untouched; with three records and a failure on the second, the third stays.
                if (!DeleteById(connection, bDrawingConverted))
                    return false;
            }
            // An empty list skips the loop and reports true.
            return true;
        }


        /// <summary>
        /// updates an existing converted drawing
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingConvertedBase"></param>
        /// <returns></returns>
        public DrawingConvertedBase Update(IRaSystemConnection connection, DrawingConvertedBase drawingConvertedBase)
        {

            // The key passed with the object is read from pkDrawingConverted, so that field must
            // hold the stored record's key before this is called.
            return _repository.UpdateObject(connection, "SP_78_GetByIdDrawingConverted", drawingConvertedBase, drawingConvertedBase.pkDrawingConverted);
        }

        /// <summary>
        /// creates a new converted drawing
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingConvertedBase"></param>
        /// <returns></returns>
        public DrawingConvertedBase Create(IRaSystemConnection connection, DrawingConvertedBase drawingConvertedBase)
        {
            return _repository.CreateObject(connection, "SP_78_GetAllDrawingConverted", drawingConvertedBase);
        }
    }
}
