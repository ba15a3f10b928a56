/*
 * Reads Card rows through three stored procedures, each taking one integer that Repository passes
 * as its single parameter Value1.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class CardWorker
    {
        private readonly Repository _repository;

        public CardWorker(Repository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns a list rather than one card; if the procedure returns no rows the list is empty,
        /// so callers must check the count before taking the first element.
        /// </summary>
        public List<Card> ReadCardById(RaCliConnection connection, int cardId)
        {
            return _repository.ReadObjectsById<Card>(connection, "SP_2_Get_Card_By_Index", cardId);
        }

        /// <summary>
        /// Same Card shape as ReadCardById, read by a different procedure.
        /// </summary>
        public List<Card> ReadVisitorCardById(RaCliConnection connection, int cardId)
        {
            return _repository.ReadObjectsById<Card>(connection, "SP_2_Get_VisitorCard_By_Index", cardId);
        }

        /// <summary>
        /// The cards, of users and of visitors, that are inside the attendance area now.
        /// </summary>
        public List<Card> ReadCardsInAttendanceArea(RaCliConnection connection, int attendanceAreaId)
        {
            return _repository.ReadObjectsById<Card>(connection, "SP_2_Get_Cards_By_AttendanceArea", attendanceAreaId);
        }

    }
}
