using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;


namespace DaldaLia.M5.RaServerDataAccess
{
    /// <summary>
    /// Read-only access to alarm input types; every write method throws NotSupportedException.
    /// </summary>
    public class AlarmInputTypeDao : IAlarmInputTypeDao
    {        
        private readonly IRepository _repository;
      

        public AlarmInputTypeDao(IRepository repository)
        {         
            _repository = repository;
        }

        /// <summary>
        /// Lese eine bestimmte AlarmInputType Definition aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmInputTypeId">Id der AlarmInputType Definition</param>
        public AlarmInputType ReadById(IRaSystemConnection connection, int alarmInputTypeId)
        {
            // Reads by index through the procedure name, unlike the query objects used for areas
            // and refs.
            List<AlarmInputTypeBase> result = _repository.ReadObjectsById<AlarmInputTypeBase>(connection, "SP_39_Get_By_Index", alarmInputTypeId);

            // No row or several rows both yield null rather than an exception.
            if (result.Count != 1)
            {
                return null;
            }

            return AlarmInputTypeConverter.ToBusiness(result[0]); 
        }
      

        /// <summary>
        /// Lese alle AlarmInputType Definitionen aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <returns>Liste der AlarmInputType Definitionen</returns>
        public List<AlarmInputType> Read(IRaSystemConnection connection)
        {
            return AlarmInputTypeConverter.ToBusiness(_repository.ReadObjects<AlarmInputTypeBase>(connection, "SP_39_Get_All_By_Type"));
        }

        public AlarmInputType Update(IRaSystemConnection connection, AlarmInputType alarmInputType)
        {
            // Write operations are rejected, so callers must not expect the interface to persist
            // input types.
            throw new NotSupportedException();
        }

        public AlarmInputType Create(IRaSystemConnection connection, AlarmInputType alarmInputType)
        {
            throw new NotSupportedException();
        }

        public bool Delete(IRaSystemConnection connection, int alarmInputType)
        {
            throw new NotSupportedException();
        }

        public bool Delete(IRaSystemConnection connection, AlarmInputType alarmInputType)
        {
            throw new NotSupportedException();
        }
    }
}
