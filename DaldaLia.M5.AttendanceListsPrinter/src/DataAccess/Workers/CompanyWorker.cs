/*
 * Looks up a company by its integer id through a stored procedure and returns the matching rows as
 * Company objects, an empty list when there are none.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class CompanyWorker
    {
        private readonly Repository _repository;

        public CompanyWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<Company> ReadCompanyById(RaCliConnection connection, int companyId)
        {
            return _repository.ReadObjectsById<Company>(connection, "SP_62_Get_By_Index", companyId);
        }
    }
}
