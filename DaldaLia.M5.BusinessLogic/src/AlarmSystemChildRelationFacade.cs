/*
 * Lists the alarm areas under an alarm system for a child tree, matched by the system's connection
 * id. Both methods answer only when the AlarmArea flag is set. HasChildren asks the area DAO
 * whether any area is connected to the system. GetChildren reads the areas, attaches a UnitLite to
 * each one, and returns those with a positive central unit connection id.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessLogic.DrawingLogic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
    public class AlarmSystemChildRelationFacade : IAlarmSystemChildRelationFacade
    {
        private readonly IAlarmAreaDao _alarmAreaDao;
        private readonly IUnitDao _unitDao;

        public AlarmSystemChildRelationFacade(IAlarmAreaDao alarmAreaDao, IUnitDao unitDao)
        {
            _alarmAreaDao = alarmAreaDao;
            _unitDao = unitDao;
        }

        public bool HasChildren(IRaSystemConnection connection, AlarmSystem alarmSystem, ChildRelationObjectTypes childTypes)
        {
            if (childTypes.HasFlag(ChildRelationObjectTypes.AlarmArea) && HasAlarmAreas(connection, alarmSystem))
            {
                return true;
            }

            return false;
        }

        public List<BusinessObject> GetChildren(IRaSystemConnection connection, AlarmSystem alarmSystem, ChildRelationObjectTypes childTypes)
        {
            var result = new List<BusinessObject>();

            if (childTypes.HasFlag(ChildRelationObjectTypes.AlarmArea))
            {
                var areas = _alarmAreaDao.ReadByConnectionId(connection, alarmSystem.ConnectionId);
                foreach (var area in areas)
                {
                    // There is one unit lookup per area. An area whose unit is not found gets no
                    // new UnitLite but can still be returned.
                    var unit = _unitDao.GetUnitById(connection, area.UnitId);
                    if (unit != null)
                        area.UnitLite = new UnitLite(unit);
                }

                // Filtering runs after the unit lookups, so areas with a connection id of 0 or
                // less are looked up and then dropped.
                result.AddRange(areas.Where(area => area.CentralUnitConnectionId > 0));
            }

            return result;
        }

        private bool HasAlarmAreas(IRaSystemConnection connection, AlarmSystem alarmSystem)
        {
            return _alarmAreaDao.GetAlarmAreasConnectedToAlarmSystemByConnection(connection, alarmSystem.ConnectionId).Any();
        }
    }
}
