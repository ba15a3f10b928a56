/*
 * For one domain, checks whether it has child objects of the requested kinds and builds the list
 * of those children, reading each kind through its own data-access object over the caller's
 * connection. The childTypes flags choose which kinds are queried. The existence check covers
 * alarm systems, alarm areas and central unit connections. The child list gathers alarm systems
 * and alarm areas and fills in each one's linked connection or unit before returning it.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using Unit = DaldaLia.M5.BusinessObjects.Unit;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
	public interface IDomainChildRelationFacade
	{
		bool HasChildren(IRaSystemConnection connection, Domain domain, ChildRelationObjectTypes childTypes);
		List<BusinessObject> GetChildren(IRaSystemConnection connection, Domain domain, ChildRelationObjectTypes childTypes);
	}

	public class DomainChildRelationFacade : IDomainChildRelationFacade
	{
		private readonly IAlarmAreaDao _alarmAreaDao;
		private readonly IAlarmSystemDao _alarmSystemDao;
		private readonly ICentralUnitConnectionDao _centralUnitConnectionDao;
		private readonly IUnitDao _unitDao;

		public DomainChildRelationFacade(IAlarmAreaDao alarmAreaDao, IAlarmSystemDao alarmSystemDao, ICentralUnitConnectionDao centralUnitConnectionDao,IUnitDao unitDao)
		{
			_alarmAreaDao = alarmAreaDao;
			_alarmSystemDao = alarmSystemDao;
			_centralUnitConnectionDao = centralUnitConnectionDao;
			_unitDao = unitDao;
		}

		public bool HasChildren(IRaSystemConnection connection, Domain domain, ChildRelationObjectTypes childTypes)
		{
			// Kinds are tested in a fixed order, and the first kind found returns true, so later
			// kinds are not queried. With no matching flag set, the result is false without any
			// read.
			if (childTypes.HasFlag(ChildRelationObjectTypes.AlarmSystem))
			{
				if (HasAlarmSystems(connection, domain)) return true;
			}

			if (childTypes.HasFlag(ChildRelationObjectTypes.AlarmArea))
			{
				if (HasAlarmAreas(connection, domain)) return true;
			}

			if (childTypes.HasFlag(ChildRelationObjectTypes.CentralUnitConnection))
			{
				if (HasCentralUnitConnections(connection, domain)) return true;
			}

			return false;
		}

		public List<BusinessObject> GetChildren(IRaSystemConnection connection, Domain domain, ChildRelationObjectTypes childTypes)
		{
			var children = new List<BusinessObject>();
			if (childTypes.HasFlag(ChildRelationObjectTypes.AlarmSystem))
			{
				// Alarm systems come first in the result. Each one gets its central unit
				// connection through a separate read keyed on its ConnectionId, so n systems cost
				// n extra reads.
				List<AlarmSystem> alarmSystems = _alarmSystemDao.ReadByDomainId(connection, domain.Id);
				foreach (AlarmSystem alarmSystem in alarmSystems)
				{
					alarmSystem.CentralUnitConnection = _centralUnitConnectionDao.ReadCentralUnitConnection(connection, alarmSystem.ConnectionId);
				}
				children.AddRange(alarmSystems);
			}
			if (childTypes.HasFlag(ChildRelationObjectTypes.AlarmArea))
			{
				List<AlarmArea> alarmAreas = _alarmAreaDao.ReadByDomainIdAndNotConnectedToAlarmSystem(connection, domain.Id);
				foreach (AlarmArea alarmArea in alarmAreas)
				{
					Unit unit = _unitDao.GetUnitById(connection, alarmArea.UnitId);
					// A unit that is not found leaves UnitLite unset instead of failing the whole
					// call.
					if (unit != null)
					{
						alarmArea.UnitLite = new UnitLite(unit);
					}
				}
				// Only areas with a positive CentralUnitConnectionId are returned. The unit lookup
				// above still runs for every area read, including the ones dropped here; for
				// example, an area with id 0 is enriched but not added.
				children.AddRange(
					alarmAreas.Where(
						area => area.CentralUnitConnectionId > 0));
			}
			return children;
		}

		private bool HasAlarmSystems(IRaSystemConnection connection, Domain domain)
		{
			return _alarmSystemDao.ReadByDomainId(connection, domain.Id).Any();
		}

		private bool HasAlarmAreas(IRaSystemConnection connection, Domain domain)
		{
			return _alarmAreaDao.ReadByDomainId(connection, domain.Id).Any();
		}

		private bool HasCentralUnitConnections(IRaSystemConnection connection, Domain domain)
		{
			return _centralUnitConnectionDao.ReadCentralUnitConnections(connection, domain.Id).Any();
		}
	}
}
