/*
 * Maps one row of the VAdminDates table to an entity that can also be serialized as a data
 * contract. The constructor passes `RaTable.VadminDates` to `DbBase`, and the key maps to the
 * `CompositeId` column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;


namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminDates")]
    public class VAdminDate : DbBase
    {
        public VAdminDate() : base(RaTable.VadminDates)
        {
        }
        /// <summary>
        /// With no `DatabaseGenerated` attribute, the database generates this `int` key on insert
        /// by convention.
        /// </summary>
        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }
        [DataMember]
        public string CalendarDate { get; set; }
        [StringLength(30)]
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// `RaSystem` is a non-nullable `int` here, so it is required and holds 0 unless it is set;
        /// in `VAdminConnection` the same field is `int?`.
        /// </summary>
        [DataMember]
        public int RaSystem { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }
        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
