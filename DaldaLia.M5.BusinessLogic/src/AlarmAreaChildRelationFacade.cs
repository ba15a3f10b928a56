/*
 * Finds the alarm sections that sit under an alarm area in a child tree. The alarm ref DAO
 * supplies two sets of input refs: those tied to the area's own id, and the non-virtual inputs on
 * the area's central unit connection that are read with -1 passed as the area id. HasChildren asks
 * whether either set is non-empty, and only when the Section flag is requested. GetChildren turns
 * both sets into AlarmSection objects through the section factory.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessLogic.DrawingLogic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using static SystemResources.Unit;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
    public class AlarmAreaChildRelationFacade : IAlarmAreaChildRelationFacade
    {
        private readonly IAlarmRefDao _alarmRefDao;
        private readonly IAlarmFacade _alarmFacade;
        private readonly AlarmSectionFactory _sectionFactory;

        public AlarmAreaChildRelationFacade(IAlarmRefDao alarmRefDao, IAlarmFacade alarmFacade, AlarmSectionFactory sectionFactory)
        {
            _alarmRefDao = alarmRefDao;
            _alarmFacade = alarmFacade;
            _sectionFactory = sectionFactory;
        }

        public bool HasChildren(IRaSystemConnection connection, AlarmArea alarmArea, ChildRelationObjectTypes childTypes)
        {
            if (childTypes.HasFlag(ChildRelationObjectTypes.Section))
            {
                // The area's own refs are checked first, so the connection-wide query runs only
                // when this set is empty.
                if (GetConnectedToAlarmArea(connection, alarmArea).Any())
                    return true;

                if (GetConnectedToAll(connection, alarmArea).Any())
                    return true;
            }

            return false;
        }

        public List<BusinessObject> GetChildren(IRaSystemConnection connection, AlarmArea alarmArea, ChildRelationObjectTypes childTypes)
        {
            var alarmRef = new List<AlarmRef>();
            alarmRef.AddRange(GetConnectedToAll(connection, alarmArea));
            alarmRef.AddRange(GetConnectedToAlarmArea(connection, alarmArea));

            // Connection-wide refs come first in the result. Refs that the factory maps to null
            // are dropped, and refs found by both queries are not de-duplicated.
            return alarmRef.Select(iRef => _sectionFactory.CreateAlarmSection(connection, iRef)).Where(section => section != null).Cast<BusinessObject>().ToList();
        }

        private IEnumerable<AlarmRef> GetConnectedToAlarmArea(IRaSystemConnection connection, AlarmArea alarmArea)
        {
            return _alarmRefDao.ReadByAlarmAreaIdAndInputType(connection, alarmArea.Id, InputOutputType.Input);
        }

        private IEnumerable<AlarmRef> GetConnectedToAll(IRaSystemConnection connection, AlarmArea alarmArea)
        {
            return _alarmRefDao.ReadByCentralUnitConnectionIdAndAlarmareaId(connection, UnitUtils.ConnectionFromUnit(alarmArea.UnitId), InputOutputType.Input, -1)
                .Where(r => !InputType.IsVirtualInput((AlarmInputTypeNumber)r.UnitInputOutputNumber));
        }
    }
}
