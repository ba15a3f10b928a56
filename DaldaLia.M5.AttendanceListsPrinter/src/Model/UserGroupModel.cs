/*
 * User group key and name, shown in the group column for employees.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class UserGroupModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
