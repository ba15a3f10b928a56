/*
 * Company key and name for a visitor; the name fills the department column for visitors.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class CompanyModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
