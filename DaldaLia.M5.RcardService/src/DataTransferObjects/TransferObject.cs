/*
 * Abstract root of the service's data contracts. Every derived contract inherits ChangedTimeStamp,
 * and the known-type list lets the ten named types travel where this base type is declared.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    [KnownType(typeof(DomainTransferObject))]
    [KnownType(typeof(CentralUnitConnectionTransferObject))]
    [KnownType(typeof(CentralUnitTransferObject))]
    [KnownType(typeof(UnitLiteTransferObject))]
    [KnownType(typeof(AlarmSystemTransferObject))]
    [KnownType(typeof(AlarmAreaTransferObject))]
    [KnownType(typeof(AttendanceAreaTransferObject))]
    [KnownType(typeof(Drawing.DrawingTransferObject))]
    [KnownType(typeof(DrawingUnitRelationTransferObject))]
    [KnownType(typeof(AlarmSectionTransferObject))]
    [DataContract]
    public abstract class TransferObject
    {
        /// <summary>
        /// Base-class members are serialized before derived ones, so this field comes first in
        /// every derived contract.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ChangedTimeStamp { get; set; }
    }
}
