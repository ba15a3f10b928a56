/*
 * Mirrors the alarm input type contract for alarm output types: read one or all, create, update,
 * and delete by id or by object with a bool result.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAlarmOutputTypeDao
    {
        AlarmOutputType ReadById(IRaSystemConnection connection, int alarmOutputTypeId);
        List<AlarmOutputType> Read(IRaSystemConnection connection);
        AlarmOutputType Update(IRaSystemConnection connection, AlarmOutputType alarmOutputType);
        bool Delete(IRaSystemConnection connection, int alarmOutputType);
        AlarmOutputType Create(IRaSystemConnection connection, AlarmOutputType alarmOutputType);
        bool Delete(IRaSystemConnection connection, AlarmOutputType alarmOutputType);
    }
}
