/*
 * Carries the full description of one unit: identity, name and position, visual style and type,
 * its central unit connection, parent unit, bus type, version, state, last event, domain, address,
 * and input and output counts. Every member is required, so a payload must supply each one to
 * deserialize.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    [DataContract]
    public class UnitTransferObject : TransferObject
    {
        /// <summary>
        /// Id and UnitId are two distinct integers. The same pair appears in
        /// UnitLiteTransferObject, which keeps a subset of these members.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Position { get; set; }

        [DataMember(IsRequired = true)]
        public SystemResources.UnitVisualStyle VisualStyle { get; set; }

        [DataMember(IsRequired = true)]
        public SystemResources.Unit.UnitType Type { get; set; }

        [DataMember(IsRequired = true)]
        public int CentralUnitConnectionId { get; set; }

        [DataMember(IsRequired = true)]
        public int UnitId { get; set; }

        [DataMember(IsRequired = true)]
        public int BusType { get; set; }

        /// <summary>
        /// ParentUnitId is a non-nullable int, so a unit without a parent still carries some
        /// integer here.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ParentUnitId { get; set; }

        [DataMember(IsRequired = true)]
        public int Version { get; set; }

        [DataMember(IsRequired = true)]
        public int State { get; set; }

        [DataMember(IsRequired = true)]
        public string LastEvent { get; set; }

        [DataMember(IsRequired = true)]
        public int DomainId { get; set; }

        [DataMember(IsRequired = true)]
        public int Address { get; set; }

        [DataMember(IsRequired = true)]
        public int NumberOfInputs { get; set; }

        [DataMember(IsRequired = true)]
        public int NumberOfOutputs { get; set; }
    }
}
