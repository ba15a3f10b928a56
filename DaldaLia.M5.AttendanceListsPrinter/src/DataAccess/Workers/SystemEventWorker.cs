/*
 * Finds the newest event of Type 5 or 6 for a card by querying the Events table with SQL text
 * instead of a stored procedure.
 */
using System.Collections.Generic;
using System.Globalization;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{

    class SystemEventWorker
    {
        private readonly Repository _repository;

        public SystemEventWorker(Repository repository)
        {
            _repository = repository;
        }

        //Type = 5 OR Type = 6  Detta är in och ut
        public List<SystemEvent> ReadLastEventByCardId(RaCliConnection connection, int cardId)
        {
            // The id is formatted with the invariant culture so it appears as plain digits; TOP 1
            // with ORDER BY EventTime DESC leaves at most one row.
            var query = string.Format("SELECT TOP 1" +
                       " * FROM [Events] WHERE FkParam = {0} AND (Type = 5 OR Type = 6) ORDER BY EventTime DESC", cardId.ToString(CultureInfo.InvariantCulture));

            return _repository.ReadObjectsByQuery<SystemEvent>(connection, query);
        }
    }
}
