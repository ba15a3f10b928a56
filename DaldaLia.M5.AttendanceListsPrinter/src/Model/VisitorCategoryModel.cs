/*
 * Visitor category key and name, shown in the group column for visitors.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class VisitorCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
