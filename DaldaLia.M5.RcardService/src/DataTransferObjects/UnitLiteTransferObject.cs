/*
 * A reduced unit description holding id, name, position, type, central unit connection and unit
 * id. DrawingDoorTransferObject embeds it to identify a door's unit.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    [DataContract]
    public class UnitLiteTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Position { get; set; }

        [DataMember(IsRequired = true)]
        public SystemResources.Unit.UnitType Type { get; set; }

        [DataMember(IsRequired = true)]
        public int CentralUnitConnectionId { get; set; }

        [DataMember(IsRequired = true)]
        public int UnitId { get; set; }
    }
}
