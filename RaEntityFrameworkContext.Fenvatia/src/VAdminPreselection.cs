using SystemResources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminPreselection
	/// </summary>
	[DataContract]
	[Table("VAdminPreselections")]
	public class VAdminPreselection : DbBase
	{
		/// <summary>
		/// Maps the VAdminPreselections view but passes RaTable.VMacPre to DbBase, a different name
		/// from the class. Id is bound to the Number column. It has no DatabaseGenerated attribute,
		/// so by Entity Framework convention the int key is treated as store-generated. The Units
		/// column surfaces as UnitsBytes. Field1 through Field4 and Filed5 have no explicit column
		/// name, so renaming one of those properties also changes the column it reads. Binary
		/// fields use the legacy image type and Options uses ntext. RaSecurityGroups is capped at
		/// 32 bytes. Connection is tied to FkConNr and OwnerUnit to Owner. Because both keys are
		/// nullable, a preselection may lack either link. MachineGroupTypes is optional when
		/// serialized and is not lazy-loaded.
		/// </summary>
		public VAdminPreselection() : base(RaTable.VMacPre)
		{ }
		#region constructors

		#endregion constructors


		/// <summary>
		/// Description for Number
		/// </summary>
		[DataMember]
		[Key]
		[Column("Number")]
		public override int Id { get; set; }


		/// <summary>
		/// Description for Name
		/// </summary>
		[DataMember]      
		[StringLength(40)]
		public string Name { get; set; }


		/// <summary>
		/// Description for Type
		/// </summary>
		[DataMember]
		public int? Type { get; set; }


		/// <summary>
		/// Description for FkConNr
		/// </summary>
		[DataMember]
		public int? FkConNr { get; set; }


		/// <summary>
		/// Description for Units
		/// </summary>
		[DataMember]
		[Column("Units", TypeName="image")]
		public byte[] UnitsBytes { get; set; }


		/// <summary>
		/// Description for Options
		/// </summary>
		[DataMember]
		[Column(TypeName = "ntext")]
		public string Options { get; set; }


		/// <summary>
		/// Description for Owner
		/// </summary>
		[DataMember]
		public int? Owner { get; set; }


		/// <summary>
		/// Description for Field1
		/// </summary>
		[DataMember]
		[Column(TypeName="image")]
		public byte[] Field1 { get; set; }


		/// <summary>
		/// Description for Field2
		/// </summary>
		[DataMember]
		[Column(TypeName="image")]
		public byte[] Field2 { get; set; }


		/// <summary>
		/// Description for Field3
		/// </summary>
		[DataMember]
		[Column(TypeName="image")]
		public byte[] Field3 { get; set; }


		/// <summary>
		/// Description for Field4
		/// </summary>
		[DataMember]
		[Column(TypeName="image")]
		public byte[] Field4 { get; set; }


		/// <summary>
		/// Description for Filed5
		/// </summary>
		[DataMember]
		[Column(TypeName="image")]
		public byte[] Filed5 { get; set; }


		/// <summary>
		/// Description for RaStamp
		/// </summary>
		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }


		/// <summary>
		/// Description for RaSecurityField
		/// </summary>
		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }


		/// <summary>
		/// Description for RaSystem
		/// </summary>
		[DataMember]
		public int? RaSystem { get; set; }


		/// <summary>
		/// Description for AllocStatus
		/// </summary>
		[DataMember]
		public int? AllocStatus { get; set; }


		/// <summary>
		/// Description for BookMaxObjects
		/// </summary>
		[DataMember]
		public int? BookMaxObjects { get; set; }


		/// <summary>
		/// Description for BookMaxPeriods
		/// </summary>
		[DataMember]
		public int? BookMaxPeriods { get; set; }


		/// <summary>
		/// Description for BookPrimary
		/// </summary>
		[DataMember]
		public int? BookPrimary { get; set; }


		/// <summary>
		/// Description for BookMaxDays
		/// </summary>
		[DataMember]
		public int? BookMaxDays { get; set; }


		/// <summary>
		/// Description for FkFolder
		/// </summary>
		[DataMember]
		public int? FkFolder { get; set; }


		/// <summary>
		/// Description for RaSecurityGroups
		/// </summary>
		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		#region navigation properties


		/// <summary>
		/// Navigation property for Connection
		/// </summary>
		[DataMember]
		[ForeignKey("FkConNr")]
		public Connection Connection { get; set; }


		/// <summary>
		/// Navigation property for OwnerUnit
		/// </summary>
		[DataMember]
		[ForeignKey("Owner")]
		public Unit OwnerUnit { get; set; }


		/// <summary>
		/// Navigation property for MachineGroupTypes
		/// </summary>
		[DataMember(IsRequired = false)]
		public ICollection<VAdminMachineGroupType> MachineGroupTypes { get; set; }
		#endregion navigation properties
	}
}
