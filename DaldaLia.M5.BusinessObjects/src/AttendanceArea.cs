/*
 * Plain data holder for an attendance area; the base class's default validation always passes.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An attendance area.
    /// </summary>
    public class AttendanceArea : BusinessObject
    {
        public AttendanceArea()
        {
        }

        /// <summary>
        /// The other properties keep their defaults: zero ids and null names.
        /// </summary>
        public AttendanceArea(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int ParentAttendanceAreaId { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
    }
}
