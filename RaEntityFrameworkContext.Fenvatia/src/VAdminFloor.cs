/*
 * Maps one row of the VAdminFloors table to an entity that can also be serialized as a data
 * contract. The constructor passes `RaTable.VadminFloors` to `DbBase`, and the key is supplied by
 * the caller. The `Users` navigation collection links a floor to `VAdminUser` rows; it is not
 * created in the constructor and stays null until it is loaded or assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;


namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminFloors")]
    public class VAdminFloor : DbBase
    {
        public VAdminFloor() : base(RaTable.VadminFloors)
        {
        }

        /// <summary>
        /// The database does not generate this key, so each floor needs a caller-chosen `PkFloor`
        /// value before insert, and the default 0 is saved as is.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DataMember]
        [Column("PkFloor")]
        public override int Id { get; set; }
        [StringLength(50)]
        [DataMember]
        public string FloorName { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }
        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }


        // Navigation property to many-side (for join table)
        [DataMember(IsRequired = false)]
        public ICollection<VAdminUser> Users { get; set; }
    }
}
