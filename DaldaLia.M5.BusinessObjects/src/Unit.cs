/*
 * Holds one unit's configuration and status as plain properties; UnitLite copies a subset of them.
 * The parameterless constructor leaves every property at its default.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A unit of the system.
    /// </summary>
    public class Unit : BusinessObject
    {
        public Unit()
        {
        }

        /// <summary>
        /// Sets Id and UnitId to the same value, so Unit(7) gives Id 7 and UnitId 7; both can still
        /// be set apart afterwards.
        /// </summary>
        public Unit(int id)
        {
            Id = id;
            UnitId = id;
        }

        public int Id { get; set; }
        public int UnitId { get; set; }
        public int Address { get; set; }
        public int BusType { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int DomainId { get; set; }
        public int ParentUnitId { get; set; }
        public int State { get; set; }
        public int Version { get; set; }
        public int NumberOfInputs { get; set; }
        public int NumberOfOutputs { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public string LastEvent { get; set; }
        public SystemResources.Unit.UnitType Type { get; set; }
        public SystemResources.UnitVisualStyle VisualStyle { get; set; }
    }
}
