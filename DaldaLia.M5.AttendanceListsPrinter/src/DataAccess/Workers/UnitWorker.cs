/*
 * Reads units through one stored procedure given an integer id and maps the rows to Unit objects;
 * the result is a list, which may be empty.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class UnitWorker
    {
        private readonly Repository _repository;

        public UnitWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<Unit> ReadUnitById(RaCliConnection connection, int unitId)
        {
            return _repository.ReadObjectsById<Unit>(connection, "SP_14_Units_By_ID_Or_Parent", unitId);
        }
    }
}
