/*
 * Maps an access group row from VAdminAccessGroups, with validity dates, active days, time
 * settings, zones, PIN and card rules, alarm levels and audit fields, and exposes the cards,
 * users, units, machine groups and functions linked to it. The constructor tags the instance with
 * RaTable.AccessLevel and gives it a fresh RefGuid. Most settings are nullable ints, so an unset
 * column reads as null rather than zero; apart from Id only SelectPinCode and NoStdDoorManover are
 * plain ints.
 */
using SystemResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminAccessGroups")]
    public class VAdminAccessGroup : DbBase
    {
        public VAdminAccessGroup() : base(RaTable.AccessLevel)
        {
            // A new GUID string is made on every construction, so two groups built in memory never
            // share a RefGuid; when Entity Framework loads a row it overwrites this with the
            // stored value. The data contract serializer does not run constructors, so a
            // deserialized group keeps whatever RefGuid arrived, or null if none did.
            RefGuid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The inherited Id is the primary key in the Number column.
        /// </summary>
        [Key, DataMember, Column("Number")]
        public override int Id { get; set; }

        [DataMember] public int? NumberType { get; set; }
        [DataMember] public int? Parent { get; set; }
        [DataMember] public int? Reference { get; set; }
        [DataMember, StringLength(15)] public string Activedays { get; set; }
        [DataMember, StringLength(64)] public string Name { get; set; }
        [DataMember] public int? Blocked { get; set; }
        [DataMember, StringLength(15)] public string StartDate { get; set; }
        [DataMember, StringLength(15)] public string EndDate { get; set; }
        [DataMember, StringLength(2000)] public string Times { get; set; }
        [DataMember, StringLength(300)] public string TimePeriods { get; set; }
        [DataMember] public int? Antipassback { get; set; }
        [DataMember] public int? CardOnly { get; set; }
        [DataMember] public int? PinCodeOnly { get; set; }
        [DataMember] public int? AlarmOff { get; set; }
        [DataMember] public int? AlarmOn { get; set; }
        [DataMember] public int? Vacation { get; set; }
        [DataMember] public int? TimeCodeType { get; set; }
        [DataMember] public int? TimeCode { get; set; }
        [DataMember] public int? TwoCardAccess1 { get; set; }
        [DataMember] public int? TwoCardAccess2 { get; set; }
        [DataMember] public int? UserAssigned { get; set; }
        [DataMember] public int? FunctionAssigned { get; set; }
        [DataMember] public int? PinCodeAssigned { get; set; }
        [DataMember] public int? AccessZone { get; set; }
        [DataMember] public int? TimeZone { get; set; }
        [DataMember, StringLength(100)] public string RaStamp { get; set; }
        [DataMember, StringLength(100)] public string RaSecurityField { get; set; }
        [DataMember] public int? RaSystem { get; set; }
        [DataMember] public int? AllocStatus { get; set; }
        /// <summary>
        /// Zones, BookObjects and AttendanceAreas use ntext, so unlike the capped string columns
        /// such as Times (2000) they have no length limit in the mapping.
        /// </summary>
        [DataMember, Column(TypeName = "ntext")] public string Zones { get; set; }
        [DataMember] public int? DefaultZone { get; set; }
        [DataMember, Column(TypeName = "ntext")] public string BookObjects { get; set; }
        [DataMember] public int? ELSAssigned { get; set; }
        [DataMember, StringLength(50)] public string AccessMonth { get; set; }
        [DataMember, StringLength(50)] public string AccessMax { get; set; }
        [DataMember] public int? CardType { get; set; }
        [DataMember] public int? AlarmAccessLevel { get; set; }
        [DataMember] public int? FlagEx { get; set; }
        [DataMember, MaxLength(32)] public override byte[] RaSecurityGroups { get; set; }
        [DataMember] public int? RegisterInfo { get; set; }
        [DataMember] public int? UserByMaxDelayTime { get; set; }
        [DataMember] public int? IgnoreCounters { get; set; }
        [DataMember, Column(TypeName = "ntext")] public string AttendanceAreas { get; set; }
        [DataMember] public int? OfflineTimeLimit { get; set; }
        [DataMember] public int? OfflineNoRtc { get; set; }
        [DataMember] public string RefGuid { get; set; }
        /// <summary>
        /// These two are non-nullable, so they default to 0 on a new group and Entity Framework
        /// treats their columns as required.
        /// </summary>
        [DataMember] public int SelectPinCode { get; set; }
        [DataMember] public int NoStdDoorManover { get; set; }
        [DataMember] public int? ApiDoorAccess { get; set; }
        /// <summary>
        /// The audit fields have no StringLength, so their column size comes from the database or
        /// mapping conventions.
        /// </summary>
        [DataMember] public string ChangedBy { get; set; }
        [DataMember] public string ChangedDate { get; set; }
        [DataMember] public string CreatedBy { get; set; }
        [DataMember] public string CreatedDate { get; set; }
        /// <summary>
        /// These collections are optional in the data contract, so a group can be sent with them
        /// null, for example when they were not loaded.
        /// </summary>
        [DataMember(IsRequired = false)] public ICollection<VAdminCard> Cards { get; set; }
        [DataMember(IsRequired = false)] public ICollection<VAdminUser> Users { get; set; }
        [DataMember(IsRequired = false)] public ICollection<VAdminUnit> Units { get; set; }
        [DataMember(IsRequired = false)] public ICollection<VAdminMachineGroup> MachineGroups { get; set; }
        [DataMember(IsRequired = false)] public ICollection<VAdminFunction> Functions { get; set; }
    }
}
