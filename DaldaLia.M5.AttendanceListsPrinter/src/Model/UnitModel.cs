/*
 * Unit key and name; the name is shown as the reader of the last entry.
 */
namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class UnitModel
    {
        public int UnitId { get; set; }
        public string Name { get; set; }
    }
}
