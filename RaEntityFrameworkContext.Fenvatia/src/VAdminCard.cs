/*
 * Maps one row of the VAdminCards table to an Entity Framework entity that can also be serialized
 * as a data contract. The nullable `int?` properties map to nullable columns. The non-nullable
 * `int` properties map to required columns and hold 0 on a new instance until they are set. Every
 * new instance gets its own `RefGuid` at construction. The card links to one `VAdminUser` and to
 * collections of access groups, reader accesses and access alarms. Each of these stays null until
 * it is loaded or assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;


namespace RaEntityFrameworkContext.Fenvatia.Models
{
    /// <summary>
    /// `DataContractSerializer` writes only the members marked `[DataMember]`, so a property added
    /// without that attribute is persisted but not serialized.
    /// </summary>
    [DataContract]
    [Table("VAdminCards")]
    public class VAdminCard : DbBase
    {
        /// <summary>
        /// Passes the `RaTable.VadminCards` value to the `DbBase` constructor, so this type is tied
        /// to that value before any property is set.
        /// </summary>
        public VAdminCard() : base(RaTable.VadminCards)
        {
            // Gives each new card a fresh GUID string in the 36-character hyphenated form. When
            // Entity Framework loads a row, it sets properties after running this constructor, so
            // the stored value replaces the generated one.
            RefGuid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Overrides the `DbBase` key and maps it to `PkCardCounter`. There is no
        /// `DatabaseGenerated` attribute, so by Entity Framework convention this `int` key is
        /// generated by the database on insert, unlike the keys of `VAdminDomain` and
        /// `VAdminFloor`.
        /// </summary>
        [Key]
        [DataMember]
        [Column("PkCardCounter")]
        public override int Id { get; set; }

        [DataMember]
        public int? FkUserNumber { get; set; }
        /// <summary>
        /// `[StringLength(30)]` both sets the column size and fails validation for a 31-character
        /// name.
        /// </summary>
        [StringLength(30)]
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public int? ParentCard { get; set; }
        [StringLength(40)]
        [DataMember]
        public string CardIdentity { get; set; }
        [DataMember]
        public int? Blocked { get; set; }
        [StringLength(6)]
        [DataMember]
        public string PinCode { get; set; }
        [DataMember]
        public int? PinCodeType { get; set; }
        [StringLength(14)]
        [DataMember]
        public string StartDate { get; set; }
        [StringLength(14)]
        [DataMember]
        public string EndDate { get; set; }

        /// <summary>
        /// `ntext` columns have no length limit, so access group lists stored here are never
        /// checked for length.
        /// </summary>
        [Column(TypeName = "ntext")]
        [DataMember]
        public string FkAccessGroups { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string AlarmOff { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string AlarmOn { get; set; }
        [DataMember]
        public int? CardOnly { get; set; }
        [DataMember]
        public int? PinCodeOnly { get; set; }
        [DataMember]
        public int? TwoCardAccess1 { get; set; }
        [DataMember]
        public int? TwoCardAccess2 { get; set; }
        [DataMember]
        public int? Vacation { get; set; }
        [DataMember]
        public int? PassCount { get; set; }
        [DataMember]
        public int? PassAccessGroup { get; set; }
        [DataMember]
        public int? TimeCode { get; set; }
        [DataMember]
        public int? TimeCodeType { get; set; }
        [DataMember]
        public int? TimeLimit { get; set; }
        [StringLength(30)]
        [DataMember]
        public string UserText { get; set; }
        [DataMember]
        public int? PassCountUpdate { get; set; }
        [DataMember]
        public int? TimeLimitUpdate { get; set; }
        [StringLength(1000)]
        [DataMember]
        public string TimeBookings { get; set; }
        [StringLength(510)]
        [DataMember]
        public string DatePeriods { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }
        [DataMember]
        public int? AllocStatus { get; set; }
        [StringLength(16)]
        [DataMember]
        public string RCleanID { get; set; }
        [StringLength(4)]
        [DataMember]
        public string RCleanORG { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string RCleanAccessgroups { get; set; }
        /// <summary>
        /// Unlike most neighbouring integers, this is a non-nullable `int`, so a card saved without
        /// setting it stores 0 rather than NULL.
        /// </summary>
        [DataMember]
        public int FkBookCardGroup { get; set; }
        [StringLength(40)]
        [DataMember]
        public string RaPkExternal { get; set; }
        [StringLength(255)]
        [DataMember]
        public string PathPhotoFile { get; set; }
        [StringLength(255)]
        [DataMember]
        public string PathLayoutFile { get; set; }
        [StringLength(6)]
        [DataMember]
        public string PhoneShort { get; set; }
        [DataMember]
        public int? PhoneDomain { get; set; }
        [StringLength(16)]
        [DataMember]
        public string PhoneTele { get; set; }
        [StringLength(20)]
        [DataMember]
        public string PhoneTeleAll { get; set; }
        [DataMember]
        public int? PhoneUseExternal { get; set; }
        /// <summary>
        /// Redeclares the `DbBase` member so its attributes apply here, and limits the value to at
        /// most 32 bytes.
        /// </summary>
        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }
        [DataMember]
        public int? Disability { get; set; }
        [DataMember]
        public int? BlockRegInfo { get; set; }
        [StringLength(40)]
        [DataMember]
        public string FieldEx1 { get; set; }
        [StringLength(30)]
        [DataMember]
        public string FieldEx2 { get; set; }
        [DataMember]
        public int? FkVisitor { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string FkAccessGroupsVisitor { get; set; }
        /// <summary>
        /// `[MaxLength(100)]` on a string limits the column size just as `[StringLength(100)]` does
        /// on the other fields.
        /// </summary>
        [MaxLength(100)]
        [DataMember]
        public string CardIdentityRaw { get; set; }
        [Column(TypeName = "ntext")]
        [DataMember]
        public string ReaderAccesses { get; set; }
        [StringLength(15)]
        [DataMember]
        public string OfflineTime { get; set; }
        [StringLength(100)]
        [DataMember]
        public string OfflineStatus { get; set; }
        [StringLength(15)]
        [DataMember]
        public string OfflinePropChanged { get; set; }
        [StringLength(20)]
        [DataMember]
        public string BookType { get; set; }
        [DataMember]
        public int? BookFkBookingCard { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RefId { get; set; }
        /// <summary>
        /// `CardType` and `RefGuid` carry no length attribute, so they map to the provider's
        /// unbounded string column.
        /// </summary>
        [DataMember]
        public string CardType { get; set; }
        [StringLength(100)]
        [DataMember]
        public string RefUserRefId { get; set; }
        [DataMember]
        public string RefGuid { get; set; }
        [StringLength(255)]
        [DataMember]
        public string PanelExtraInformation { get; set; }
        [DataMember]
        public int SortOrder { get; set; }
        [DataMember]
        public int SelectPinWarn { get; set; }
        /// <summary>
        /// This is the only `DateTime` field; `StartDate`, `EndDate` and the audit dates below are
        /// plain strings, so they are neither parsed nor checked as dates.
        /// </summary>
        [DataMember]
        public System.DateTime? SelectPinDateTime { get; set; }
        [StringLength(50)]
        [DataMember]
        public string ApiReference { get; set; }
        [StringLength(50)]
        [DataMember]
        public string RegNumber { get; set; }


        [DataMember]
        public string ChangedBy { get; set; }

        [DataMember]
        public string ChangedDate { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        [DataMember]
        public string CreatedDate { get; set; }

        /// <summary>
        /// These flags are non-nullable `int`s, so a new card starts with 0 in each of them.
        /// </summary>
        [DataMember]
        public int AsciiCard { get; set; }

        [DataMember]
        public int ShowRegister { get; set; }

        [DataMember]
        public int PinBlocked { get; set; }

        [DataMember]
        public int? IsBlocked { get; set; }

        [DataMember]
        public int InheritUserAccess { get; set; }

        [DataMember]
        public int Expired { get; set; }


        /// <summary>
        /// `IsRequired = false` lets deserialization succeed when the user, or any of the three
        /// collections below, is absent. The constructor initializes none of them, so callers must
        /// check for null before use.
        /// </summary>
        [DataMember(IsRequired = false)]
        public VAdminUser User { get; set; }


        // Navigation property to many-side (for join table)
        [DataMember(IsRequired = false)]
        public ICollection<VAdminAccessGroup> AccessGroups { get; set; }

        // Navigation property to many-side (for join table)
        [DataMember(IsRequired = false)]
        public ICollection<VAdminReaderAccess> ReaderAccess { get; set; }

        // Navigation property to many-side (for join table)
        [DataMember(IsRequired = false)]
        public ICollection<VAdminAccessAlarm> AccessAlarms { get; set; }
    }
}
