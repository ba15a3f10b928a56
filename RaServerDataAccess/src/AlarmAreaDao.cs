/*
 * Moves alarm area records between the repository and business objects. Each read builds an
 * AlarmAreaQuery, sets only the properties it filters on, passes it to ReadByQueryObject and
 * converts the AlarmAreaBase rows with AlarmAreaConverter. Writes convert the business object to
 * its base form and name a stored procedure kept in a constant. Create and Update write the values
 * the database assigned back into the object the caller passed and return that same instance, so
 * the caller sees the new Id and timestamp on its own object.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DataAccessExceptions;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.QueryClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class AlarmAreaDao : IAlarmAreaDao
    {
        /// <summary>
        /// Stored procedure names handed to the repository: Create uses the first, and Update and
        /// both Delete overloads use the second.
        /// </summary>
        private const string SpGetAllAlalrmAreas = "SP_21_Get_All_Alarmzones";
        private const string SpGetByIndex = "SP_21_Get_Zone_By_Index";

        private readonly IRepository _repository;
        private readonly ILogger _log;


        public AlarmAreaDao(ILogger log, IRepository repository)
        {
            _log = log;
            _repository = repository;
            
        }

        #region Implement IAlarmAreaDao


        public AlarmArea ReadById(IRaSystemConnection connection, int alarmAreaId)
        {
            // The query filters on Number, the same column Create reads the new Id from, so the
            // area's Id is matched against it.
            List<AlarmArea> lists = AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery { Number = alarmAreaId }));

            // Zero matches and more than one match both return null, so the caller gets an area
            // only when the number is unique.
            if (lists.Count != 1)
            {
                return null;
            }

            return lists[0];
        }




        public List<AlarmArea> Read(IRaSystemConnection connection)
        {
            // No query property is set here, unlike in the filtered reads below.
            return AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery()));
        }


        public List<AlarmArea> ReadByDomainId(IRaSystemConnection connection, int domainId)
        {
            return AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery { RaSystem = domainId }));
        }


        public List<AlarmArea> ReadByConnectionId(IRaSystemConnection connection, int connectionId)
        {
            return AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery { FkConNr = connectionId }));
        }


        public List<AlarmArea> ReadByDomainIdAndNotConnectedToAlarmSystem(IRaSystemConnection connection, int domainId)
        {
            // Setting AlarmEx to 0 alongside RaSystem narrows the domain's areas to those whose
            // AlarmEx flag is 0.
            return AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery { RaSystem = domainId, AlarmEx = 0 }));
        }



        public AlarmArea Update(IRaSystemConnection connection, AlarmArea alarmArea) 
        {
            // The update is keyed by alarmArea.Id, and the returned base object carries the stamp
            // that was stored.
            AlarmAreaBase updatedObject = _repository.UpdateObject(connection, SpGetByIndex, AlarmAreaConverter.ToBase(alarmArea), alarmArea.Id);

            // Only the timestamp is copied back; all other fields of alarmArea keep the values the
            // caller set.
            alarmArea.ChangedTimeStamp = updatedObject.RaStamp;

            return alarmArea;
        }


        public void Delete(IRaSystemConnection connection, int alarmArea)
        {
            _repository.DeleteObjectById(connection, SpGetByIndex, alarmArea);
        }


        public AlarmArea Create(IRaSystemConnection connection, AlarmArea alarmArea)
        {
            AlarmAreaBase createdObject = _repository.CreateObject(connection, SpGetAllAlalrmAreas, AlarmAreaConverter.ToBase(alarmArea));

            // Id is taken from the created record's Number, so any Id the caller set before Create
            // is overwritten.
            alarmArea.Id = createdObject.Number;
            alarmArea.ChangedTimeStamp = createdObject.RaStamp;

            return alarmArea;
        }



        public void Delete(IRaSystemConnection connection, AlarmArea alarmArea)
        {
            Delete(connection, alarmArea.Id);
        }



        public List<AlarmArea> GetAlarmAreasConnectedToAlarmSystemByConnection(IRaSystemConnection connection, int centralUnitConnection)
        {
             // AlarmEx = 1 here and AlarmEx = 0 in the method below split one connection's areas
             // into two groups by that flag.
             return AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery { FkConNr = centralUnitConnection, AlarmEx = 1 }));
        }


        public List<AlarmArea> GetAlarmAreasNotConnectedToAlarmSystemByConnection(IRaSystemConnection connection, int centralUnitConnection)
        {
            return AlarmAreaConverter.ToBusiness(_repository.ReadByQueryObject<AlarmAreaBase>(connection, new AlarmAreaQuery { FkConNr = centralUnitConnection, AlarmEx = 0 }));
        }
        #endregion
    }
}
