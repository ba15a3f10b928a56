/*
 * Looks up user groups by integer id with a single stored procedure, returning the mapped rows as
 * a list that is empty when nothing matches.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class UserGroupWorker
    {
        private readonly Repository _repository;

        public UserGroupWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<UserGroup> ReadUserGroupById(RaCliConnection connection, int userGroupId)
        {
            return _repository.ReadObjectsById<UserGroup>(connection, "SP_15_Get_Group_By_Index", userGroupId);
        }
    }
}
