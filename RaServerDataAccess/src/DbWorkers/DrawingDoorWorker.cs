using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// worker for the door table
    /// </summary>
    public class DrawingDoorWorker
    {
        /// <summary>
        /// Data access for doors placed on drawings.
        /// </summary>
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="repository"></param>
        public DrawingDoorWorker(Storage.IRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// reads all doors on one drawing
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingId"></param>
        /// <returns></returns>
        public List<DrawingDoorBase> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            // Returns every door on the drawing. This list comes back directly, without the
            // single-row check used in ReadById.
            return _repository.ReadObjectsById<DrawingDoorBase>(connection, "SP_71_GetAllDrawingDoorsByDrawingId", drawingId);
        }

        /// <summary>
        /// reads an existing door
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="doorId"></param>
        /// <returns></returns>
        public DrawingDoorBase ReadById(IRaSystemConnection connection, int doorId)
        {
            List<DrawingDoorBase> myResult = _repository.ReadObjectsById<DrawingDoorBase>(connection, "SP_71_GetDrawingDoorById", doorId);
            // Null comes back unless exactly one door matches the id.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }
 


        /// <summary>
        /// reads all drawing doors
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingDoorBase> Read(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingDoorBase>(connection, "SP_71_GetDrawingDoors");
        }

        /// <summary>
        /// updates an existing drawing door
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="door"></param>
        /// <returns></returns>
        public DrawingDoorBase Update(IRaSystemConnection connection, DrawingDoorBase door)
        {
            // Updates the row keyed by the door's PkDrawingDoor.
            return _repository.UpdateObject(connection, "SP_71_GetDrawingDoorById", door, door.PkDrawingDoor);
        }

        /// <summary>
        /// writes an new drawing door
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="door"></param>
        /// <returns></returns>
        public DrawingDoorBase Create(IRaSystemConnection connection, DrawingDoorBase door)
        {
            // Create is handed the get-all procedure name, following the shared pattern.
            return _repository.CreateObject(connection, "SP_71_GetDrawingDoors", door);
        }

        public bool Delete(IRaSystemConnection connection, DrawingDoorBase drawingDoorBase)
        {
            // Calls the key-based overload with the door's primary key.
            return Delete(connection, drawingDoorBase.PkDrawingDoor);
        }

        public bool Delete(IRaSystemConnection connection, int drawingDoorId)
        {
            return _repository.DeleteObjectById(connection, "SP_71_GetDrawingDoorById", drawingDoorId);
        }

        /// <summary>
        /// Removes every door on the given drawing, using the by-drawing procedure name.
        /// </summary>
        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return _repository.DeleteObjectById(connection, "SP_71_GetAllDrawingDoorsByDrawingId", drawingId);
        }
    }
}
