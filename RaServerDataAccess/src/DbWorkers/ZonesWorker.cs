/*
 * Reads alarm zones through an IRepository, with one stored procedure call per method and a single
 * id parameter.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

#pragma warning disable 1591

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// Zone worker
    /// </summary>
    public class ZonesWorker
    {
        private readonly IRepository _repository;

        public ZonesWorker(IRepository repository)
        {
            _repository = repository;
        }

        public List<ZoneWithChildCount> GetAlarmZonesByConnectionId(IRaSystemConnection connection, int connectionId)
        {
            // Results are mapped to ZoneWithChildCount rather than ZoneBase, so each zone also
            // carries the count that this procedure returns.
            return _repository.ReadObjectsById<ZoneWithChildCount>(connection,"SP_21_Get_AlarmZones_By_Connection_With_IAlarmRefs_Count", connectionId);
        }

        public List<ZoneBase> GetAlarmZonesNotConnectedToSystemByDomain(IRaSystemConnection connection, int domainId)
        {
            return _repository.ReadObjectsById<ZoneBase>(connection, "SP_21_Get_Zone_NotAlarmEx_By_Domain", domainId);
        }
    }
}
