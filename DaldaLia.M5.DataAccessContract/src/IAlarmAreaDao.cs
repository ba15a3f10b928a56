/*
 * Declares reading, creating, updating and deleting alarm areas over an IRaSystemConnection, with
 * reads filtered by domain, by central unit connection, or by whether an area is tied to an alarm
 * system.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAlarmAreaDao
    {
        AlarmArea ReadById(IRaSystemConnection connection, int alarmAreaId);
        List<AlarmArea> Read(IRaSystemConnection connection);
        List<AlarmArea> ReadByDomainId(IRaSystemConnection connection, int domainId);
        List<AlarmArea> ReadByConnectionId(IRaSystemConnection connection, int connectionId);
        List<AlarmArea> ReadByDomainIdAndNotConnectedToAlarmSystem(IRaSystemConnection connection, int domainId);
        AlarmArea Update(IRaSystemConnection connection, AlarmArea alarmArea);
        /// <summary>
        /// Both Delete overloads, by id or by object, return void, unlike the bool-returning
        /// deletes of the alarm input and output type contracts.
        /// </summary>
        void Delete(IRaSystemConnection connection, int alarmArea);
        AlarmArea Create(IRaSystemConnection connection, AlarmArea alarmArea);
        void Delete(IRaSystemConnection connection, AlarmArea alarmArea);
        /// <summary>
        /// Takes a central unit connection id, like ReadByConnectionId, but returns only the areas
        /// tied to an alarm system; the method below returns the rest.
        /// </summary>
        List<AlarmArea> GetAlarmAreasConnectedToAlarmSystemByConnection(IRaSystemConnection connection, int centralUnitConnection);
        List<AlarmArea> GetAlarmAreasNotConnectedToAlarmSystemByConnection(IRaSystemConnection connection, int centralUnitConnection);
    }
}
