using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// class to read, add, update, delete data of the item icon table
    /// </summary>
    public class DrawingItemIconWorker
    {
        /// <summary>
        /// The repository is shared by every call. This worker keeps no state of its own.
        /// </summary>
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="repository"></param>
        public DrawingItemIconWorker(Storage.IRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// reads an existing item icon base
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="doorId"></param>
        /// <returns></returns>
        public DrawingItemIconBase ReadById(IRaSystemConnection connection, int doorId)
        {
            // Despite its name, the parameter is an item icon key and not a door key. It is passed
            // straight to the by-id procedure.
            var myResult = _repository.ReadObjectsById<DrawingItemIconBase>(connection, "SP_77_GetDrawingItemIconById", doorId);
            // Null comes back unless exactly one row matches.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }

        /// <summary>
        /// returns all drawing item icons
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingItemIconBase> Read(IRaSystemConnection connection)
        {
            var myResult = _repository.ReadObjects<DrawingItemIconBase>(connection, "SP_77_GetAllDrawingItemIcons");
            return myResult;
        }


        /// <summary>
        /// updates an existing item icon base
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingItemIconBase"></param>
        /// <returns></returns>
        public DrawingItemIconBase Update(IRaSystemConnection connection, DrawingItemIconBase drawingItemIconBase)
        {
            // The row to update is picked by PkDrawingItemIcon on the object passed in.
            return _repository.UpdateObject(connection, "SP_77_GetDrawingItemIconById", drawingItemIconBase, drawingItemIconBase.PkDrawingItemIcon);
        }



        /// <summary>
        /// creates a new item icon base
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingItemIconBase"></param>
        /// <returns></returns>
        public DrawingItemIconBase Create(IRaSystemConnection connection, DrawingItemIconBase drawingItemIconBase)
        {
            // The get-all procedure name is passed for create. The repository decides which
            // operation it runs.
            return _repository.CreateObject(connection, "SP_77_GetAllDrawingItemIcons", drawingItemIconBase);
        }

        /// <summary>
        /// Calls the key-based overload with the object's own primary key.
        /// </summary>
        public bool Delete(IRaSystemConnection connection, DrawingItemIconBase drawingItemIconBase)
        {
            return Delete(connection, drawingItemIconBase.PkDrawingItemIcon);
        }

        public bool Delete(IRaSystemConnection connection, int drawingItemIconBaseId)
        {
            // The result is true or false, exactly as the repository returns it.
            return _repository.DeleteObjectById(connection, "SP_77_GetDrawingItemIconById", drawingItemIconBaseId);
        }
    }

}
