/*
 * Maps a row of the Languages table, holding a language's name, a flag image and a language file
 * as binary blobs in image columns, plus local id, index, status and security fields; the
 * constructor tags each instance with RaTable.Languages.
 */
using SystemResources;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [DataContract]
    [Table("Languages")]
    public class Language : DbBase
    {
        public Language() : base(RaTable.Languages) { }

        [DataMember, Key, Column("PkLanguage")]
        public override int Id { get; set; }

        [DataMember, StringLength(30)] public string LanguageName { get; set; }
        /// <summary>
        /// Image columns carry no length limit in this mapping, unlike the 30-character name
        /// columns beside them.
        /// </summary>
        [DataMember, Column(TypeName = "image")] public byte[] LanguageFlag { get; set; }
        [DataMember, StringLength(30)] public string LanguageFlagName { get; set; }
        [DataMember, Column(TypeName = "image")] public byte[] LanguageFile { get; set; }
        [DataMember, StringLength(30)] public string LanguageFileName { get; set; }
        [DataMember] public int? LanguageLocalId { get; set; }
        [DataMember, StringLength(100)] public string RaStamp { get; set; }
        [DataMember, StringLength(100)] public string RaSecurityField { get; set; }
        [DataMember] public int? AllocStatus { get; set; }
        [DataMember, MaxLength(32)] public override byte[] RaSecurityGroups { get; set; }
        [DataMember] public int? LanguageIndex { get; set; }
    }
}
