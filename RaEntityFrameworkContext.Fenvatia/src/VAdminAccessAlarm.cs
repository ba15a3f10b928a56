/*
 * Holds one alarm-on and alarm-off pair for a card counter within an access group, read from
 * VAdminAccessAlarms; it has no table tag (RaTable.None) and keeps neither Id nor security groups
 * in the database.
 */
using SystemResources;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("VAdminAccessAlarms")]
    public class VAdminAccessAlarm : DbBase
    {
        public VAdminAccessAlarm() : base(RaTable.None) { }

        [NotMapped] public override int Id { get; set; }
        [NotMapped] public override byte[] RaSecurityGroups { get; set; }

        [DataMember] public int FkCardCounter { get; set; }
        [DataMember] public int FkAccessGroup { get; set; }
        [DataMember] public int AlarmOff { get; set; }
        [DataMember] public int AlarmOn { get; set; }
        [DataMember] public VAdminCard Card { get; set; }
    }
}
