/*
 * Declares access to alarm references over an IRaSystemConnection: create, update, bool-returning
 * deletes, and reads by id, by AlarmSectionCompositeId, by alarm area, by unit, or by central unit
 * connection. The static import of SystemResources.Unit brings InputOutputType into scope, which
 * several reads take to choose inputs or outputs.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;
using static SystemResources.Unit;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAlarmRefDao
    {
        AlarmRef Create(IRaSystemConnection connection, AlarmRef alarmRef);
        AlarmRef ReadById(IRaSystemConnection connection, int alarmRefId);
        AlarmRef ReadByCompositeId(IRaSystemConnection connection, AlarmSectionCompositeId compositeId);
        List<AlarmRef> Read(IRaSystemConnection connection);
        List<AlarmRef> ReadByAlarmAreaId(IRaSystemConnection connection, int alarmareaId);
        List<AlarmRef> ReadByCentralUnitConnectionId(IRaSystemConnection connection, int centralUnitConnetionId, InputOutputType inputOutputType);
        List<AlarmRef> ReadByCentralUnitConnectionIdAndAlarmareaId(IRaSystemConnection connection, int centralUnitConnetionId, InputOutputType inputOutputType, int alarmAreaId);
        /// <summary>
        /// Unlike the other filtered reads, this one takes no InputOutputType; its name limits it
        /// to inputs.
        /// </summary>
        List<AlarmRef> ReadInputByAlarmAreaIdAndUnitId(IRaSystemConnection connection, int alarmAreaId, int unitId);
        List<AlarmRef> ReadByAlarmAreaIdAndInputType(IRaSystemConnection connection, int zonId, InputOutputType inputType);
        AlarmRef Update(IRaSystemConnection connection, AlarmRef alarmRef);
        bool Delete(IRaSystemConnection connection, int alarmRef);
        bool Delete(IRaSystemConnection connection, AlarmRef alarmRef);
    }
}
