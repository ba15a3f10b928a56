/*
 * Looks up users by integer id through a stored procedure and maps each returned row to a User; no
 * rows gives an empty list.
 */
using System.Collections.Generic;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers
{
    class UserWorker
    {
        private readonly Repository _repository;

        public UserWorker(Repository repository)
        {
            _repository = repository;
        }

        public List<User> ReadUsersById(RaCliConnection connection, int userId)
        {
            return _repository.ReadObjectsById<User>(connection, "SP_16_Get_User_By_Index", userId);
        }
    }
}
