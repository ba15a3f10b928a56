/*
 * Read-only contract for offline units: one by id, or all units of one domain, over an
 * IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IOfflineUnitDao
    {
        OfflineUnit GetUnitById(IRaSystemConnection connection, int unitId);
        List<OfflineUnit> GetAllUnitsByDomainId(IRaSystemConnection connection, int domainId);
    }
}
