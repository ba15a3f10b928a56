/*
 * Passes attendance area reads straight to the attendance area DAO, either the full list for a
 * connection or a single area by id, with no filtering or caching of its own.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.BusinessLogic
{
    public class AttendanceAreaFacade : IAttendanceAreaFacade
    {
        private readonly IAttendanceAreaDao _attendanceAreaDao;

        public AttendanceAreaFacade(IAttendanceAreaDao attendanceAreaDao)
        {
            _attendanceAreaDao = attendanceAreaDao;
        }

        public List<AttendanceArea> GetAttendanceAreas(IRaSystemConnection connection)
        {
            return _attendanceAreaDao.Read(connection);
        }

        public AttendanceArea GetAttendanceArea(IRaSystemConnection connection, int id)
        {
            return _attendanceAreaDao.ReadById(connection, id);
        }
    }
}
