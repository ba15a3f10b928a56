/*
 * Declares alarm queries keyed by alarm area id: units configured for output or for both input and
 * output, the area's central units, and, for one unit, its physical inputs as alarm sections and
 * its outputs.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.BusinessLogic
{
	/// <summary>
	///     Alarm related features.
	/// </summary>
	public interface IAlarmFacade
	{
		List<Unit> GetAlarmAreaUnitsConfiguredForInputAndOutput(IRaSystemConnection connection, int alarmAreaId);
		List<Unit> GetAlarmAreaUnitsConfiguredForOutput(IRaSystemConnection connection, int alarmAreaId);
		List<CentralUnit> GetAlarmAreaCentralUnits(IRaSystemConnection connection, int alarmAreaId);
		List<AlarmSection> GetAlarmUnitInputPhysical(IRaSystemConnection connection, int unitId, int alarmAreaId);
		List<UnitOutput> GetAlarmUnitOutput(IRaSystemConnection connection, int unitId, int alarmAreaId);
	}
}
