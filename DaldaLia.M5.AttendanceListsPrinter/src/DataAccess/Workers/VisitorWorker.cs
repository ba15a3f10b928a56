/*
 * Reads visitors for one integer id through a stored procedure and maps each row to a Visitor; an
 * empty list means the procedure returned no rows.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class VisitorWorker
    {
        private readonly Repository _repository;

        public VisitorWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<Visitor> ReadVisitorsById(RaCliConnection connection, int visitorId)
        {
            return _repository.ReadObjectsById<Visitor>(connection, "SP_60_Get_By_Index", visitorId);
        }

    }
}
