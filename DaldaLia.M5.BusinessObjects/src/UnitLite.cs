/*
 * Holds a reduced copy of a Unit: its ids, connection, name, position and type. The Unit
 * constructor also copies ChangedTimeStamp, which comes from BusinessObject.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// The identity of a unit, as alarm areas and drawings name it.
    /// </summary>
    public class UnitLite : BusinessObject
    {
        public UnitLite()
        {
        }

        /// <summary>
        /// Reads unit without a null check, so a null argument throws NullReferenceException; later
        /// assignments to unit's properties do not change this copy.
        /// </summary>
        public UnitLite(Unit unit)
        {
            Id = unit.Id;
            UnitId = unit.UnitId;
            CentralUnitConnectionId = unit.CentralUnitConnectionId;
            Name = unit.Name;
            Position = unit.Position;
            Type = unit.Type;
            ChangedTimeStamp = unit.ChangedTimeStamp;
        }

        public int Id { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public SystemResources.Unit.UnitType Type { get; set; }
    }
}
