/*
 * Declares create, update, delete and reads for central units over an IRaSystemConnection. Reads
 * filter by ids, domain, parent, or central unit connection, the last given either as an id or as
 * a CentralUnitConnection object, which gives paired overloads.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface ICentralUnitDao
    {
        CentralUnit ReadById(IRaSystemConnection connection, int centralUnitId);
        /// <summary>
        /// Takes a list of ids so several central units are read in one call.
        /// </summary>
        List<CentralUnit> ReadByIds(IRaSystemConnection connection, List<int> centralUnitIds);
        List<CentralUnit> Read(IRaSystemConnection connection);
        CentralUnit Update(IRaSystemConnection connection, CentralUnit centralUnit);
        void Delete(IRaSystemConnection connection, int centralUnit);
        CentralUnit Create(IRaSystemConnection connection, CentralUnit centralUnit);
        void Delete(IRaSystemConnection connection, CentralUnit centralUnit);
        List<CentralUnit> ReadByCentralUnitConnection(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection);
        List<CentralUnit> ReadByCentralUnitConnection(IRaSystemConnection connection, int centralUnitConnectionId);
        /// <summary>
        /// Combines the connection and parent filters; the next overload takes the connection as an
        /// object instead of its id.
        /// </summary>
        List<CentralUnit> ReadByCentralUnitConnectionAndParent(IRaSystemConnection connection, int centralUnitConnectionId, int parentId);
        List<CentralUnit> ReadByCentralUnitConnectionAndParent(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection, int parentId);
        List<CentralUnit> ReadByParentId(IRaSystemConnection connection, int parentId);
        List<CentralUnit> ReadByDomain(IRaSystemConnection connection, int domainId);
    }
}
