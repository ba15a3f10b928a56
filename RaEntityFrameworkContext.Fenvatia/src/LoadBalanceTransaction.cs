/*
 * Maps a row of LoadBalanceTransactions, recording an amount, state and currency against an
 * optional user, with start and end times kept as text and the user's first and last name stored
 * on the row itself.
 */
using SystemResources;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("LoadBalanceTransactions")]
    public class LoadBalanceTransaction : DbBase
    {
        public LoadBalanceTransaction() : base(RaTable.LoadBalanceTransactions) { }

        /// <summary>
        /// The inherited Id maps to the Number column as primary key.
        /// </summary>
        [DataMember, Key, Column("Number")]
        public override int Id { get; set; }

        [DataMember] public int? FkUser { get; set; }
        [DataMember] public int? Amount { get; set; }
        [DataMember] public int? State { get; set; }
        [DataMember] public int? Currency { get; set; }
        [DataMember, StringLength(100)] public string RaStamp { get; set; }
        [DataMember, StringLength(100)] public string RaSecurityField { get; set; }
        [DataMember, MaxLength(32)] public override byte[] RaSecurityGroups { get; set; }
        [DataMember, StringLength(30)] public string StartTime { get; set; }
        [DataMember, StringLength(30)] public string EndTime { get; set; }
        [DataMember, StringLength(40)] public string FirstName { get; set; }
        [DataMember, StringLength(30)] public string LastName { get; set; }

        /// <summary>
        /// Without DataMember this navigation stays out of serialized output; receivers get only
        /// FkUser and the name fields copied on the row.
        /// </summary>
        [ForeignKey(nameof(FkUser))] public User User { get; set; }
    }
}
