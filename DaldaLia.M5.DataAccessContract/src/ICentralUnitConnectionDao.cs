/*
 * Declares read-only access to central unit connections: all of them, those of one domain, or one
 * by id; nothing here creates or changes them.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface ICentralUnitConnectionDao
    {
        List<CentralUnitConnection> ReadCentralUnitConnections(IRaSystemConnection connection, int domainId);
        CentralUnitConnection ReadCentralUnitConnection(IRaSystemConnection connection, int centralUnitConnectionId);
        List<CentralUnitConnection> ReadAllCentralUnitConnetions(IRaSystemConnection connection);
    }
}
