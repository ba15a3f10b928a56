/*
 * Maps attendance areas between the business model and their database form: each method hands an
 * IRaSystemConnection and a stored-procedure name to the shared repository, then converts what the
 * repository returns through AttendanceAreaConverter. The only state is the injected repository,
 * so the methods can be called in any order.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class AttendanceAreaDao : IAttendanceAreaDao
    {
        /// <summary>
        /// Access to BM_64 database table AttendanceArea
        /// </summary>
        private readonly IRepository _repository;

        public AttendanceAreaDao(IRepository repository)
        {
            _repository = repository;
        }
        public AttendanceArea ReadById(IRaSystemConnection connection, int attendanceAreaId)
        {
            var attendanceArea = _repository.ReadObjectsById<AttendanceAreaBase>(connection, "SP_64_Get_By_Index", attendanceAreaId);
            // Any row count other than exactly one, whether zero or several, yields null rather
            // than an exception, so callers must check for null.
            if (attendanceArea.Count != 1)
            {
                return null;
            }
            return AttendanceAreaConverter.ToBusiness(attendanceArea[0]);
        }

        public List<AttendanceArea> Read(IRaSystemConnection connection)
        {
            return AttendanceAreaConverter.ToBusiness(_repository.ReadObjects<AttendanceAreaBase>(connection, "SP_64_Get_All_Order_Name"));
        }

        public AttendanceArea Update(IRaSystemConnection connection, AttendanceArea attendanceArea)
        {
            // Unlike the drawing DAOs, the result is built from what the repository hands back,
            // not from the caller's instance with a refreshed stamp.
            return AttendanceAreaConverter.ToBusiness(_repository.UpdateObject(connection, "SP_64_Get_By_Index", AttendanceAreaConverter.ToBase(attendanceArea), attendanceArea.Id));
        }

        public void Delete(IRaSystemConnection connection, int attendanceAreaId)
        {
            _repository.DeleteObjectById(connection, "SP_64_Get_By_Index", attendanceAreaId);
        }

        public AttendanceArea Create(IRaSystemConnection connection, AttendanceArea attendanceArea)
        {
            return AttendanceAreaConverter.ToBusiness(_repository.CreateObject(connection, "SP_64_Get_All_Order_Name", AttendanceAreaConverter.ToBase(attendanceArea)));
        }
    }
}
