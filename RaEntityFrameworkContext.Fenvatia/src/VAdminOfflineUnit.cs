using SystemResources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminOfflineUnit
	/// </summary>
	[DataContract]
	[Table("VAdminOfflineUnits")]
	public class VAdminOfflineUnit : DbBase
	{
		/// <summary>
		/// Maps the VAdminOfflineUnits view and passes RaTable.VAdminOfflineUnit to DbBase. Id is
		/// bound to the PkOfflineUnit column with DatabaseGeneratedOption.None, so Entity Framework
		/// does not expect the database to supply the key. A caller must set Id before inserting,
		/// or two new rows would both carry 0. String limits follow the view columns: Name and Type
		/// hold up to 50 characters, and the time strings up to 15. RaSecurityGroups is capped at
		/// 32 bytes by MaxLength. AccessVersion is a non-nullable int, so a NULL in that column
		/// fails when the row is materialized.
		/// </summary>
		public VAdminOfflineUnit() : base(RaTable.VAdminOfflineUnit)
		{ }
		#region constructors
		#endregion constructors


		/// <summary>
		/// Description for PkOfflineUnit
		/// </summary>
		[Key]
		[DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
		[DataMember]
		[Column("PkOfflineUnit")]
		public override int Id { get; set; }


		/// <summary>
		/// Description for RaSystem
		/// </summary>
		[DataMember]
		public int? RaSystem { get; set; }


		/// <summary>
		/// Description for Name
		/// </summary>
		[StringLength(50)]
		[DataMember]
		public string Name { get; set; }


		/// <summary>
		/// Description for Address
		/// </summary>
		[DataMember]
		public int? Address { get; set; }


		/// <summary>
		/// Description for Type
		/// </summary>
		[StringLength(50)]
		[DataMember]
		public string Type { get; set; }


		/// <summary>
		/// Description for Options
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string Options { get; set; }


		/// <summary>
		/// Description for FkOfflineDoorFunction
		/// </summary>
		[DataMember]
		public int? FkOfflineDoorFunction { get; set; }


		/// <summary>
		/// Description for BatteryTime
		/// </summary>
		[StringLength(15)]
		[DataMember]
		public string BatteryTime { get; set; }


		/// <summary>
		/// Description for BatteryStatus
		/// </summary>
		[DataMember]
		public int? BatteryStatus { get; set; }


		/// <summary>
		/// Description for UnitSyncTime
		/// </summary>
		[StringLength(15)]
		[DataMember]
		public string UnitSyncTime { get; set; }


		/// <summary>
		/// Description for UnitSyncStatus
		/// </summary>
		[DataMember]
		public int? UnitSyncStatus { get; set; }


		/// <summary>
		/// Description for UnitEditTime
		/// </summary>
		[StringLength(15)]
		[DataMember]
		public string UnitEditTime { get; set; }


		/// <summary>
		/// Description for LastEventTime
		/// </summary>
		[StringLength(15)]
		[DataMember]
		public string LastEventTime { get; set; }


		/// <summary>
		/// Description for RaStamp
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string RaStamp { get; set; }


		/// <summary>
		/// Description for RaSecurityField
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string RaSecurityField { get; set; }


		/// <summary>
		/// Description for RaSecurityGroups
		/// </summary>
		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }


		/// <summary>
		/// Description for Pos
		/// </summary>
		[StringLength(20)]
		[DataMember]
		public string Pos { get; set; }


		/// <summary>
		/// Description for ReaderConfig
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string ReaderConfig { get; set; }


		/// <summary>
		/// Description for Other
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string Other { get; set; }


		/// <summary>
		/// Description for UnitKeyNew
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string UnitKeyNew { get; set; }


		/// <summary>
		/// Description for UnitKeyList
		/// </summary>
		[StringLength(1000)]
		[DataMember]
		public string UnitKeyList { get; set; }


		/// <summary>
		/// Description for AccessVersion
		/// </summary>
		[DataMember]
		public int AccessVersion { get; set; }


		/// <summary>
		/// Description for VersionStartTime
		/// </summary>
		[StringLength(15)]
		[DataMember]
		public string VersionStartTime { get; set; }


		#region navigation properties

		/// <summary>
		/// Holds the VAdminReaderAccess rows whose FkOfflineUnit points here, paired with
		/// VAdminReaderAccess.OfflineUnit. The property is not virtual, so Entity Framework never
		/// lazy-loads it. It stays null unless it is eager-loaded with Include or filled in by
		/// hand. IsRequired = false lets a serialized payload leave the collection out without
		/// failing deserialization.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ICollection<VAdminReaderAccess> ReaderAccess { get; set; }
		#endregion navigation properties
	}
}
