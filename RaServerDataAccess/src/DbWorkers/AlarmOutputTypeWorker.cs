/*
 * Wraps an IRepository with read, create, update and delete calls for AlarmOutputTypeBase records.
 * Each call names a fixed stored procedure and passes the caller's IRaSystemConnection straight
 * through. The worker keeps no state besides the repository given at construction, so its calls
 * need no particular order.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// AlarmOutputTypes worker.
    /// </summary>
    public class AlarmOutputTypeWorker
    {
        private readonly IRepository _repository;

        public AlarmOutputTypeWorker(IRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Reads an AlarmOutputType by id.
        /// If none is found NULL is returned.
        /// </summary>
        public AlarmOutputTypeBase ReadById(IRaSystemConnection connection, int alarmOutputTypeId)
        {
            // Exactly one row counts as found. Zero rows and more than one row both give null, so
            // duplicate rows never return an arbitrary match.
            var result = _repository.ReadObjectsById<AlarmOutputTypeBase>(connection, "SP_40_Get_By_Index", alarmOutputTypeId);
            if (result.Count != 1) return null;

            return result[0];
        }

        /// <summary>
        /// Read all alarm output types
        /// </summary>
        public List<AlarmOutputTypeBase> ReadAll(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<AlarmOutputTypeBase>(connection, "SP_40_Get_By_TypeId");
        }
    

        public AlarmOutputTypeBase Create(IRaSystemConnection connection, AlarmOutputTypeBase alarmOutputTypeBase)
        {
            // Passes -1 as the id argument, where Update passes the record's Number. Whatever the
            // repository returns is handed back.
            return _repository.CreateObject(connection, "SP_40_Get_By_Index", alarmOutputTypeBase, -1);
        }

        public AlarmOutputTypeBase Update(IRaSystemConnection connection, AlarmOutputTypeBase alarmOutputTypeBase)
        {
            return _repository.UpdateObject(connection, "SP_40_Get_By_Index", alarmOutputTypeBase, alarmOutputTypeBase.Number);
        }

        public bool Delete(IRaSystemConnection connection, AlarmOutputTypeBase alarmOutputTypeBase)
        {
            // Only the record's Number is used, so the other fields of the passed object play no
            // part in the delete.
            return DeleteById(connection, alarmOutputTypeBase.Number);
        }

        public bool DeleteById(IRaSystemConnection connection, int alarmOutputTypeId)
        {
            return _repository.DeleteObjectById(connection, "SP_40_Get_By_Index", alarmOutputTypeId);
        }
    }
}
