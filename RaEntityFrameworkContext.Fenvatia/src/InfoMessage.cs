/*
 * Maps one row of the InfoMessages table to an entity that Entity Framework loads and saves and
 * the data contract serializer sends, passing RaTable.InfoMessage to the DbBase constructor. Two
 * optional keys point at Document rows, and three sets of related view entities hang off each
 * message.
 */
using SystemResources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("InfoMessages")]
    public class InfoMessage : DbBase
    {
        /// <summary>
        /// Each new instance hands RaTable.InfoMessage to the base constructor, so every message
        /// carries that table tag.
        /// </summary>
        public InfoMessage() : base(RaTable.InfoMessage) { }

        /// <summary>
        /// The inherited Id is stored in the PkMessage column and is the primary key.
        /// </summary>
        [DataMember, Key, Column("PkMessage")]
        public override int Id { get; set; }

        [DataMember] public int? MessageType { get; set; }
        [DataMember, StringLength(14)] public string TimeCreated { get; set; }
        [DataMember, StringLength(14)] public string TimePublishStart { get; set; }
        [DataMember, StringLength(14)] public string TimePublishEnd { get; set; }
        [DataMember] public int? ShowIndex { get; set; }
        [DataMember, StringLength(50)] public string MessageTitel { get; set; }
        [DataMember, StringLength(50)] public string MessageTitelLocal { get; set; }
        [DataMember, Column(TypeName = "ntext")] public string MessageOptions { get; set; }
        [DataMember] public int? FkDocument { get; set; }
        [DataMember] public int? FkHeaderDocument { get; set; }
        [DataMember, StringLength(100)] public string RaStamp { get; set; }
        [DataMember, MaxLength(32)] public override byte[] RaSecurityGroups { get; set; }
        [DataMember, StringLength(100)] public string RaSecurityField { get; set; }
        [DataMember] public int? ShowWeb { get; set; }

        /// <summary>
        /// FkDocument and FkHeaderDocument both reference Document, so each navigation names its
        /// own key column; without ForeignKey the two relations could not be told apart.
        /// </summary>
        [DataMember, ForeignKey(nameof(FkDocument))] public Document Document { get; set; }
        [DataMember, ForeignKey(nameof(FkHeaderDocument))] public Document HeaderDocument { get; set; }
        /// <summary>
        /// These two collections have no DataMember, so the serializer leaves them out even when
        /// loaded; of the related views only VMessageInfo travels with a message.
        /// </summary>
        public ICollection<VMessageUnit> VMessageUnits { get; set; }
        public ICollection<VMessageUser> VMessageUsers { get; set; }
        [DataMember(IsRequired = false)] public VMessageInfo VMessageInfo { get; set; }
    }
}
