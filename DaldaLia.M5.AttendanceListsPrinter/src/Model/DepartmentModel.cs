/*
 * Department key and name for an employee, shown in the department column.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class DepartmentModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
