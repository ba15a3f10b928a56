/*
 * Declares reads for attendance areas, either all of them or one by id, over the caller's
 * connection.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.BusinessLogic
{
	public interface IAttendanceAreaFacade
	{
		List<AttendanceArea> GetAttendanceAreas(IRaSystemConnection connection);
		AttendanceArea GetAttendanceArea(IRaSystemConnection connection, int id);
	}
}
