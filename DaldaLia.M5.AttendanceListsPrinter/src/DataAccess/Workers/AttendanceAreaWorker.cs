/*
 * Reads the whole attendance area list through a parameterless stored procedure and maps each row
 * to an AttendanceArea; the row order is whatever the procedure returns.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class AttendanceAreaWorker
    {
        private readonly Repository _repository;

        public AttendanceAreaWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<DbClasses.AttendanceArea> ReadAllAttendanceAreas(RaCliConnection connection)
        {
            return _repository.ReadObjects<DbClasses.AttendanceArea>(connection, "SP_64_Get_All_Order_Name");
        }
    }
}
