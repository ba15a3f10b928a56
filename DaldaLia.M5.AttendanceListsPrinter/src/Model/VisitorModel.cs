/*
 * Visitor details from the server, plus a company and a category. Each reference is null when its
 * key is absent or zero, and holds an empty-named model when the key finds no row.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class VisitorModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Comment { get; set; }
        public CompanyModel Company { get; set; }
        public VisitorCategoryModel VisitorCategory { get; set; }
    }
}
