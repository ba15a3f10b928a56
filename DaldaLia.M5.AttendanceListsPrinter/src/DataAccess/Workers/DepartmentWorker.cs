/*
 * Looks up departments by integer id through one stored procedure; the result is a list, empty
 * when no row comes back, so callers must check before indexing.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class DepartmentWorker
    {
        private readonly Repository _repository;

        public DepartmentWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<Department> ReadDepartmentsById(RaCliConnection connection, int departmentId)
        {
            return _repository.ReadObjectsById<Department>(connection, "SP_6_Get_Department_By_Index", departmentId);
        }
    }
}
