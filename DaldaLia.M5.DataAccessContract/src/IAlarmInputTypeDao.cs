/*
 * Declares reading, creating, updating and deleting alarm input types over an IRaSystemConnection;
 * both Delete overloads, by id or by object, return a bool.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAlarmInputTypeDao
    {
        AlarmInputType ReadById(IRaSystemConnection connection, int alarmInputTypeId);
        List<AlarmInputType> Read(IRaSystemConnection connection);
        AlarmInputType Update(IRaSystemConnection connection, AlarmInputType alarmInputType);
        AlarmInputType Create(IRaSystemConnection connection, AlarmInputType alarmInputType);
        bool Delete(IRaSystemConnection connection, int alarmInputType);
        bool Delete(IRaSystemConnection connection, AlarmInputType alarmInputType);
    }
}
