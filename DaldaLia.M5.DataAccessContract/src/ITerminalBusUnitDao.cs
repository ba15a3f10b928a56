/*
 * Read-only contract for terminal bus units: one by id, or the list for a unit id, over an
 * IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface ITerminalBusUnitDao
    {
        TerminalBusUnit ReadById(IRaSystemConnection connection, int terminalBusUnitId);
        List<TerminalBusUnit> Read(IRaSystemConnection connection, int unitId);
    }
}
