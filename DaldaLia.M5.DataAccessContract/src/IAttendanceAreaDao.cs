/*
 * Declares reading, creating, updating and deleting attendance areas over an IRaSystemConnection;
 * Delete takes only an id and returns nothing.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAttendanceAreaDao
    {
        AttendanceArea ReadById(IRaSystemConnection connection, int attendanceAreaId);
        List<AttendanceArea> Read(IRaSystemConnection connection);
        AttendanceArea Update(IRaSystemConnection connection, AttendanceArea attendanceArea);
        void Delete(IRaSystemConnection connection, int attendanceAreaId);
        AttendanceArea Create(IRaSystemConnection connection, AttendanceArea attendanceArea);
    }
}
