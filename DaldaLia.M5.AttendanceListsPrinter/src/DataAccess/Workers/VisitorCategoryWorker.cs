/*
 * Reads visitor categories for one integer id through a stored procedure, passing the id as
 * parameter Value1, and returns the mapped rows as a list.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class VisitorCategoryWorker
    {
        private readonly Repository _repository;

        public VisitorCategoryWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<VisitorCategory> ReadVisitorCategoryById(RaCliConnection connection, int visitorCategoryId)
        {
            return _repository.ReadObjectsById<VisitorCategory>(connection, "SP_63_Get_By_Index", visitorCategoryId);
        }
    }
}
