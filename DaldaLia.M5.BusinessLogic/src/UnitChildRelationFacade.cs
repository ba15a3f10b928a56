/*
 * Finds the child objects of a unit: its child units and, for a given alarm area, whether the unit
 * has inputs referenced there. Only the alarm-area overload reads the childTypes flags.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using Unit = DaldaLia.M5.BusinessObjects.Unit;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
	public class UnitChildRelationFacade : IUnitChildRelationFacade
	{
		private readonly IUnitDao _unitDao;
		private readonly IAlarmRefDao _alarmRefDao;

		public UnitChildRelationFacade(IUnitDao unitDao, IAlarmRefDao alarmRefDao)
		{
			_unitDao = unitDao;
			_alarmRefDao = alarmRefDao;
		}

		/// <summary>
		/// True when GetUnitsChild returns at least one unit, whatever flags are passed.
		/// </summary>
		public bool HasChildren(IRaSystemConnection connection, Unit unit, ChildRelationObjectTypes childTypes)
		{
			var children = _unitDao.GetUnitsChild(connection, unit.Id);

			return children.Count > 0;
		}

		public bool HasChildren(IRaSystemConnection connection, Unit unit, int alarmAreaId, ChildRelationObjectTypes childTypes)
		{
			bool hasChildren = false;

			// Only the UnitInput flag is checked. Without it, the result is false and nothing is
			// read.
			if (childTypes.HasFlag(ChildRelationObjectTypes.UnitInput))
			{
				List<AlarmRef> inputs = _alarmRefDao.ReadInputByAlarmAreaIdAndUnitId(connection, alarmAreaId, unit.Id);

				hasChildren = inputs.Any();
			}
			
			return hasChildren;
		}

		/// <summary>
		/// Copies the child units into a new list typed as BusinessObject, the same list type the
		/// domain facade returns.
		/// </summary>
		public List<BusinessObject> GetChildren(IRaSystemConnection connection, Unit unit, ChildRelationObjectTypes childTypes)
		{
			var children = new List<BusinessObject>();
			children.AddRange(_unitDao.GetUnitsChild(connection, unit.Id));
			return children;
		}
	}
}
