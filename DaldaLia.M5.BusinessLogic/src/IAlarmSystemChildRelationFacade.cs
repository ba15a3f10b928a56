/*
 * Declares the child-relation contract for an alarm system: an existence check and a child list,
 * each taking the caller's connection and childTypes flags.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
	public interface IAlarmSystemChildRelationFacade
	{
		bool HasChildren(IRaSystemConnection connection, AlarmSystem alarmSystem, ChildRelationObjectTypes childTypes);
		List<BusinessObject> GetChildren(IRaSystemConnection connection, AlarmSystem alarmSystem, ChildRelationObjectTypes childTypes);
	}
}
