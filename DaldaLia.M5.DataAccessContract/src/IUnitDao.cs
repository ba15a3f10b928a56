/*
 * Read-only contract for units, fetched by id or list of ids, by drawing support, as children of a
 * unit, all, by domain or by central unit connection, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;
using static SystemResources.Unit;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IUnitDao
    {
        Unit GetUnitById(IRaSystemConnection connection, int unitId);
        List<Unit> GetUnitByIds(IRaSystemConnection connection, List<int> unitIds);
        List<Unit> GetUnitsSupportsDrawings(IRaSystemConnection connection);
        List<Unit> GetUnitsChild(IRaSystemConnection connection, int unitId);
        List<Unit> GetAllUnits(IRaSystemConnection connection);
        List<Unit> GetAllUnitsByDomainId(IRaSystemConnection connection, int domainId);
        List<Unit> GetAllUnitsByCentralUnitConnection(IRaSystemConnection connection, int centralUnitConnectionId);
        /// <summary>
        /// Returns the name of one input or output port of a unit, picked by its InputOutputType
        /// and port number.
        /// </summary>
        string GetUnitIoName(IRaSystemConnection connection, int unitId, InputOutputType inputOutputType, int portNumber);
    }
}
