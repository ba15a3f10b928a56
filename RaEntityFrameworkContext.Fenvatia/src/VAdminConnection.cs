/*
 * Maps one row of the VAdminConnections table to an Entity Framework entity that can also be
 * serialized as a data contract. The constructor passes `RaTable.VadminConnections` to `DbBase`
 * and sets no fields. The key maps to the `Number` column, and the options and local units are
 * stored in unbounded legacy `ntext` and `image` columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;


namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminConnections")]
    public class VAdminConnection : DbBase
    {
        public VAdminConnection() : base(RaTable.VadminConnections)
        {
        }

        /// <summary>
        /// With no `DatabaseGenerated` attribute, this `int` key is generated by the database by
        /// convention, whereas `VAdminDomain` maps its own `Number` key with generation turned off.
        /// </summary>
        [Key]
        [DataMember]
        [Column("Number")]
        public override int Id { get; set; }
        [StringLength(50)]
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [StringLength(30)]
        [DataMember]
        public string Cryptkey { get; set; }

        /// <summary>
        /// `ntext` sets no length limit, unlike the string `Options` in `VAdminDomain`, which uses
        /// the default string mapping.
        /// </summary>
        [Column(TypeName = "ntext")]
        [DataMember]
        public string Options { get; set; }
        [DataMember]
        public int? BaseAddress { get; set; }
        [DataMember]
        public int? State { get; set; }
        [DataMember]
        [StringLength(20)]
        public string Version { get; set; }

        /// <summary>
        /// Maps to a SQL Server `image` column, which holds a binary value of any size.
        /// </summary>
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] LocalUnits { get; set; }

        /// <summary>
        /// This is the only boolean in the entity; the other flag-like fields are nullable `int`s.
        /// </summary>
        [DataMember]
        public bool? Created { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        public int? ProgLoc { get; set; }
        [DataMember]
        [StringLength(30)]
        public string NmtKey { get; set; }
        [DataMember]
        public int? NmtKeyIndex { get; set; }
        /// <summary>
        /// Limits the `DbBase` security group value to at most 32 bytes, as in the other entities.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
        [DataMember]
        public int? GetIpFromNotify { get; set; }
        [DataMember]
        public int? AfEvents { get; set; }
        [DataMember]
        public int? AutoUpdate { get; set; }
        [DataMember]
        public int? LocalCon { get; set; }
        [DataMember]
        public int? NeedUpdate { get; set; }
        /// <summary>
        /// The names, ports and update times below are unbounded strings, so port values are not
        /// checked as numbers.
        /// </summary>
        [DataMember]
        public string RemoteName { get; set; }
        [DataMember]
        public string RemotePort { get; set; }
        [DataMember]
        public string LocalPort { get; set; }
        [DataMember]
        public string LastUpdated { get; set; }
        [DataMember]
        public string LastUpdatedTime { get; set; }
    }
}
