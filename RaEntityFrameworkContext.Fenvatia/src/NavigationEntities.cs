/*
 * Minimal entities: each is a DbBase with RaTable.None, and only its key is mapped. Where a Column
 * attribute is present it maps Id to that key column; without one the column is named Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    // The entities that the others reach through navigation properties; only their keys are known from the uses.

    [DataContract]
    [Table("Documents")]
    public class Document : DbBase
    {
        /// <summary>
        /// Each constructor passes RaTable.None to DbBase, so these entities carry no RaServer
        /// table number.
        /// </summary>
        public Document() : base(RaTable.None) { }
        /// <summary>
        /// Id maps to the PkDocument column; DataMember sends the key to clients with the entity.
        /// </summary>
        [DataMember, Key, Column("PkDocument")] public override int Id { get; set; }
    }

    [DataContract]
    [Table("VMessageUnits")]
    public class VMessageUnit : DbBase
    {
        public VMessageUnit() : base(RaTable.None) { }
        /// <summary>
        /// No Column attribute, so the key column of VMessageUnits is Id.
        /// </summary>
        [DataMember, Key] public override int Id { get; set; }
    }

    [DataContract]
    [Table("VMessageUsers")]
    public class VMessageUser : DbBase
    {
        public VMessageUser() : base(RaTable.None) { }
        [DataMember, Key] public override int Id { get; set; }
    }

    [DataContract]
    [Table("VMessageInfos")]
    public class VMessageInfo : DbBase
    {
        public VMessageInfo() : base(RaTable.None) { }
        [DataMember, Key] public override int Id { get; set; }
    }

    [DataContract]
    [Table("Users")]
    public class User : DbBase
    {
        public User() : base(RaTable.None) { }
        /// <summary>
        /// Users and VAdminUsers both key on PkUserNumber.
        /// </summary>
        [DataMember, Key, Column("PkUserNumber")] public override int Id { get; set; }
    }

    [DataContract]
    [Table("VAdminUsers")]
    public class VAdminUser : DbBase
    {
        public VAdminUser() : base(RaTable.None) { }
        [DataMember, Key, Column("PkUserNumber")] public override int Id { get; set; }
    }

    [DataContract]
    [Table("DEBPriceLists")]
    public class DEBPriceList : DbBase
    {
        public DEBPriceList() : base(RaTable.None) { }
        [DataMember, Key] public override int Id { get; set; }
    }

    [DataContract]
    [Table("Connections")]
    public class Connection : DbBase
    {
        public Connection() : base(RaTable.None) { }
        /// <summary>
        /// Id maps to the PkConNr column of Connections.
        /// </summary>
        [DataMember, Key, Column("PkConNr")] public override int Id { get; set; }
    }

    [DataContract]
    [Table("Units")]
    public class Unit : DbBase
    {
        public Unit() : base(RaTable.None) { }
        [DataMember, Key, Column("PkUnitNumber")] public override int Id { get; set; }
    }
}
