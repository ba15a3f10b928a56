/*
 * Exposes alarm output type records as business objects through an AlarmOutputTypeWorker, which
 * carries out each database call. Every method converts between AlarmOutputType and
 * AlarmOutputTypeBase with AlarmOutputTypeConverter and leaves the call itself to the worker.
 * Create and Update copy the stored stamp back into the passed object and return that object;
 * Create also copies the assigned number. Both Delete overloads return the worker's boolean
 * result.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DataAccessExceptions;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;
using DaldaLia.M5.LoggingContract;


namespace DaldaLia.M5.RaServerDataAccess
{
    public class AlarmOutputTypeDao : IAlarmOutputTypeDao
    {        
        private readonly AlarmOutputTypeWorker _alarmOutputTypeWorker;
        private readonly ILogger _log;

        public AlarmOutputTypeDao(ILogger log, AlarmOutputTypeWorker alarmOutputTypeWorker)
        {
            _log = log;
            _alarmOutputTypeWorker = alarmOutputTypeWorker;
        }

        /// <summary>
        /// Lese eine bestimmte AlarmOutputType Definition aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmOutputTypeId">Id der AlarmOutputType Definition</param>
        public AlarmOutputType ReadById(IRaSystemConnection connection, int alarmOutputTypeId)
        {
            // The worker result goes straight to the converter with no count check, unlike the
            // repository-based ReadById methods in the other DAOs.
            return AlarmOutputTypeConverter.ToBusiness(_alarmOutputTypeWorker.ReadById(connection, alarmOutputTypeId));            
        }
      

        /// <summary>
        /// Lese alle AlarmOutputType Definitionen aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <returns>Liste der AlarmOutputType Definitionen</returns>
        public List<AlarmOutputType> Read(IRaSystemConnection connection)
        {
            return AlarmOutputTypeConverter.ToBusiness(_alarmOutputTypeWorker.ReadAll(connection));
        }

        public AlarmOutputType Update(IRaSystemConnection connection, AlarmOutputType alarmOutputType)
        {
            // No separate id argument is passed; the worker receives only the converted object.
            AlarmOutputTypeBase updatedObject = _alarmOutputTypeWorker.Update(connection, AlarmOutputTypeConverter.ToBase(alarmOutputType));
            
            // After this copy, the caller's object carries the stamp the database now holds for
            // the record.
            alarmOutputType.ChangedTimeStamp = updatedObject.RaStamp;

            return alarmOutputType;
        }

        public bool Delete(IRaSystemConnection connection, int alarmOutputType)
        {
            return _alarmOutputTypeWorker.DeleteById(connection, alarmOutputType);
        }

        public AlarmOutputType Create(IRaSystemConnection connection, AlarmOutputType alarmOutputType)
        {
            AlarmOutputTypeBase createdObject = _alarmOutputTypeWorker.Create(connection, AlarmOutputTypeConverter.ToBase(alarmOutputType));

            // Id is taken from the created record's Number and replaces whatever the caller put
            // there.
            alarmOutputType.Id = createdObject.Number;
            alarmOutputType.ChangedTimeStamp = createdObject.RaStamp;

            return alarmOutputType;
        }

        public bool Delete(IRaSystemConnection connection, AlarmOutputType alarmOutputType)
        {
            // This overload converts the whole object and calls the worker's Delete instead of
            // DeleteById, so it does not go through the integer overload above.
            return _alarmOutputTypeWorker.Delete(connection, AlarmOutputTypeConverter.ToBase(alarmOutputType));
           
        }
    }
}
