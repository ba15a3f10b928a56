/*
 * Reads alarm zones as AlarmAreaBase objects by handing stored procedure names to an injected
 * repository. One method returns the whole list; the other asks for a single zone by id.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class AlarmZoneWorker
    {
        private readonly Storage.IRepository _repository;

        public AlarmZoneWorker(Storage.IRepository repository)
        {
            _repository = repository;
        }


        public List<AlarmAreaBase> GetAlarmZones(IRaSystemConnection connection)
        {
            List<AlarmAreaBase> myResult = _repository.ReadObjects<AlarmAreaBase>(connection, "SP_21_Get_All_Zones");
            return myResult;
        }

        public AlarmAreaBase GetAlarmZone(IRaSystemConnection connection, int alarmZoneId)
        {
            List <AlarmAreaBase> myResult = _repository.ReadObjectsById<AlarmAreaBase>(connection, "SP_21_Get_All_Zones", alarmZoneId);
            // Zero rows and more than one row both give null, so callers only get an object when
            // the id matches exactly one row.
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }
    }
}
