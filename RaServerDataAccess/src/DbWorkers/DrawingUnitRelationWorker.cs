/*
 * Reads, creates, updates and deletes DrawingUnitRelationBase records through the injected
 * repository by naming stored procedures. Single-record reads and the relation status lookup both
 * reduce the repository's list to one object and return null when the count is not exactly one.
 * The status lookup is the only method that sends several positional parameters instead of a
 * single id.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class DrawingUnitRelationWorker
    {
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="repository"></param>
        public DrawingUnitRelationWorker(Storage.IRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// returns all drawing unit relations
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingUnitRelationBase> Read(IRaSystemConnection connection)
        {
            var myResult = _repository.ReadObjects<DrawingUnitRelationBase>(connection, "SP_82_GetAllDrawingUnitRelations");
            return myResult;
        }


        public DrawingUnitRelationBase GetRelationStatus(IRaSystemConnection connection,  int drawingId, int unitNumber, System.DateTime unitLastChanged)
        {
            // Parameters go in the order drawing id, unit number, timestamp. The timestamp is sent
            // as text formatted with the invariant culture, with month before day and a 24-hour
            // clock, so the string does not change with the server's regional settings.
            List<object> parameters = new List<object>() { drawingId, unitNumber, unitLastChanged.ToString(System.Globalization.CultureInfo.InvariantCulture) };
            var myResult = _repository.ReadObjectsByParams<DrawingUnitRelationBase>(connection, "SP_70_GetRelationStatus", parameters);
            // No match and several matches both return null.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }



        /// <summary>
        /// reads an existing drawing unit relation
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingUnitRelationId"></param>
        /// <returns></returns>
        public DrawingUnitRelationBase ReadById(IRaSystemConnection connection, int drawingUnitRelationId)
        {
            var myResult = _repository.ReadObjectsById<DrawingUnitRelationBase>(connection, "SP_82_GetByIdDrawingUnitRelations", drawingUnitRelationId);
            // Null here means the id matched zero rows or more than one.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }

        /// <summary>
        /// writes a new drawing unit relation
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingUnitRelation"></param>
        /// <returns></returns>
        public DrawingUnitRelationBase Create(IRaSystemConnection connection, DrawingUnitRelationBase drawingUnitRelation)
        {
            return _repository.CreateObject(connection, "SP_82_GetAllDrawingUnitRelations", drawingUnitRelation);
        }

        /// <summary>
        /// updates an existing drawing unit relation
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingUnitRelation"></param>
        /// <returns></returns>
        public DrawingUnitRelationBase Update(IRaSystemConnection connection, DrawingUnitRelationBase drawingUnitRelation)
        {
            // The value of PkDrawingUnitRelation on the passed object is handed to the repository
            // as the record's key.
            return _repository.UpdateObject(connection, "SP_82_GetByIdDrawingUnitRelations", drawingUnitRelation, drawingUnitRelation.PkDrawingUnitRelation);
        }

        public bool DeleteByObject(IRaSystemConnection connection, DrawingUnitRelationBase drawingUnitRelation)
        {
            // Makes the same repository call as DeleteById, with the key taken from the object's
            // PkDrawingUnitRelation.
            return _repository.DeleteObjectById(connection, "SP_82_GetByIdDrawingUnitRelations", drawingUnitRelation.PkDrawingUnitRelation);
        }

        // delete of a unit related drawings by pk 
        public bool DeleteById(IRaSystemConnection connection, int  drawingUnitRelationId)
        {
            return _repository.DeleteObjectById(connection, "SP_82_GetByIdDrawingUnitRelations", drawingUnitRelationId);
        }
    }

}
