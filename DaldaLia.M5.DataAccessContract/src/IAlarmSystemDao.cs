/*
 * Declares reading, creating, updating and deleting alarm systems over an IRaSystemConnection,
 * plus a read by domain.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAlarmSystemDao
    {
        AlarmSystem ReadById(IRaSystemConnection connection, int alarmSystemId);
        /// <summary>
        /// Returns the access level names as one string for conNumber, not as a list, so callers
        /// parse it themselves.
        /// </summary>
        string ReadAccessLevelNamesById(IRaSystemConnection connection, int conNumber);
        List<AlarmSystem> Read(IRaSystemConnection connection);
        List<AlarmSystem> ReadByDomainId(IRaSystemConnection connection, int domainId);
        AlarmSystem Update(IRaSystemConnection connection, AlarmSystem alarmSystem);
        void Delete(IRaSystemConnection connection, int alarmSystem);
        AlarmSystem Create(IRaSystemConnection connection, AlarmSystem alarmSystem);
        void Delete(IRaSystemConnection connection, AlarmSystem alarmSystem);
    }
}
