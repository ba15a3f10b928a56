/*
 * Maps one row of the VAdminDomains table to an entity that can also be serialized as a data
 * contract. The constructor passes `RaTable.VadminDomains` to `DbBase`, and the caller supplies
 * the key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;


namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminDomains")]
    public class VAdminDomain : DbBase
    {
        public VAdminDomain() : base(RaTable.VadminDomains)
        {
        }
        /// <summary>
        /// `DatabaseGeneratedOption.None` means the database does not generate this key. The caller
        /// must set `Id` before insert, and saving two domains with the same number breaks the
        /// primary key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DataMember]
        [Column("Number")]
        public override int Id { get; set; }
        [StringLength(50)]
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Options { get; set; }
        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }
        [StringLength(15)]
        [DataMember]
        public string VersionStartTime { get; set; }
        [DataMember]
        public int UseAccessVersionBlocked { get; set; }
    }
}
