/*
 * Maps an administrator row in VAdminAdministrators with name, password, security groups as text,
 * options, an image blob, access-group keys held as text, an error counter, state, block flag and
 * validity dates; the constructor tags instances with RaTable.Administrator.
 */
using SystemResources;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminAdministrators")]
    public class VAdminAdministrator : DbBase
    {
        public VAdminAdministrator() : base(RaTable.Administrator) { }

        [DataMember, Key, Column("Number")]
        public override int Id { get; set; }

        [DataMember, StringLength(30)] public string Name { get; set; }
        [DataMember, StringLength(1200)] public string SecurityGroups { get; set; }
        [DataMember, StringLength(100)] public string Password { get; set; }
        [DataMember, Column(TypeName = "ntext")] public string PersonalOptions { get; set; }
        [DataMember, Column(TypeName = "image")] public byte[] ABFile { get; set; }
        [DataMember, Column(TypeName = "ntext")] public string FkAccessGroups { get; set; }
        [DataMember] public int? ErrCounter { get; set; }
        [DataMember] public int? State { get; set; }
        [DataMember, StringLength(30)] public string ResetEndTime { get; set; }
        [DataMember, Column(TypeName = "ntext")] public string Options { get; set; }
        /// <summary>
        /// Blocked is a non-nullable short, so a new administrator starts with 0 and the column is
        /// treated as required.
        /// </summary>
        [DataMember] public short Blocked { get; set; }
        [DataMember] public DateTime? PasswordDate { get; set; }
        [DataMember, StringLength(15)] public string StartDate { get; set; }
        [DataMember, StringLength(15)] public string EndDate { get; set; }
        /// <summary>
        /// The inherited security groups are NotMapped here, so they are serialized but never read
        /// from or written to this table; the table's own SecurityGroups column is a separate
        /// string.
        /// </summary>
        [DataMember, NotMapped] public override byte[] RaSecurityGroups { get; set; }
        [DataMember] public int? APIAdmin { get; set; }
    }
}
