using SystemResources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminUnits
	/// </summary>
	[DataContract]
	[Table("VAdminUnits")]
	public class VAdminUnit : DbBase
	{
        /// <summary>
        /// Maps the VAdminUnits view, with Id bound to PkUnitNumber, and passes RaTable.VUnits to
        /// DbBase. Every scalar except Id is nullable or a string, so a sparse row still loads.
        /// ChangedDate and CreatedDate are strings rather than DateTime, so no date parsing or
        /// validation happens when they are read. ChangedBy, ChangedDate, CreatedBy and CreatedDate
        /// carry no StringLength, so model validation puts no length limit on them. The three
        /// FkRemoteObject fields are 300-character strings, not integer keys, and have no
        /// navigation link. Options, ConfigOptions, EventOptions, EventInfoText, PortInfo and
        /// ReaderConfig use the legacy ntext type. AccessGroups, Functions and ReaderAccess are
        /// optional when serialized and are not virtual. They stay null unless eager-loaded or
        /// assigned. ReaderAccess pairs with VAdminReaderAccess.FkUnit.
        /// </summary>
        public VAdminUnit() : base(RaTable.VUnits)
        { }
        #region constructors

        #endregion constructors


        /// <summary>
        /// Description for PkUnitNumber
        /// </summary>
        [Key]
		[DataMember]
		[Column("PkUnitNumber")]
		public override int Id { get; set; }


		/// <summary>
		/// Description for ConNumber
		/// </summary>
		[DataMember]
		public int? ConNumber { get; set; }


		/// <summary>
		/// Description for Name
		/// </summary>
		[StringLength(50)]
		[DataMember]
		public string Name { get; set; }


		/// <summary>
		/// Description for BusType
		/// </summary>
		[DataMember]
		public int? BusType { get; set; }


		/// <summary>
		/// Description for Options
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string Options { get; set; }


		/// <summary>
		/// Description for Parent
		/// </summary>
		[DataMember]
		public int? Parent { get; set; }


		/// <summary>
		/// Description for Pos
		/// </summary>
		[StringLength(20)]
		[DataMember]
		public string Pos { get; set; }


		/// <summary>
		/// Description for Type
		/// </summary>
		[StringLength(50)]
		[DataMember]
		public string Type { get; set; }


		/// <summary>
		/// Description for Version
		/// </summary>
		[DataMember]
		public int? Version { get; set; }


		/// <summary>
		/// Description for State
		/// </summary>
		[DataMember]
		public int? State { get; set; }


		/// <summary>
		/// Description for Information
		/// </summary>
		[StringLength(1000)]
		[DataMember]
		public string Information { get; set; }


		/// <summary>
		/// Description for LastEvent
		/// </summary>
		[StringLength(200)]
		[DataMember]
		public string LastEvent { get; set; }


		/// <summary>
		/// Description for Other
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string Other { get; set; }


		/// <summary>
		/// Description for RaSystem
		/// </summary>
		[DataMember]
		public int? RaSystem { get; set; }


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
		/// Description for AllocStatus
		/// </summary>
		[DataMember]
		public int? AllocStatus { get; set; }


		/// <summary>
		/// Description for ConfigOptions
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string ConfigOptions { get; set; }


		/// <summary>
		/// Description for EventOptions
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string EventOptions { get; set; }


		/// <summary>
		/// Description for EventInfoText
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string EventInfoText { get; set; }


		/// <summary>
		/// Description for FkRemoteObjectActivate
		/// </summary>
		[StringLength(300)]
		[DataMember]
		public string FkRemoteObjectActivate { get; set; }


		/// <summary>
		/// Description for FkRemoteObjectAccessOne
		/// </summary>
		[StringLength(300)]
		[DataMember]
		public string FkRemoteObjectAccessOne { get; set; }

		/// <summary>
		/// Description for FkRemoteObjectAccessTwo
		/// </summary>
		[StringLength(300)]
		[DataMember]
		public string FkRemoteObjectAccessTwo { get; set; }

		/// <summary>
		/// Description for FkPhoneUnit
		/// </summary>
		[DataMember]
		public int? FkPhoneUnit { get; set; }


		/// <summary>
		/// Description for IAlarmRefsOK
		/// </summary>
		[DataMember]
		public int? IAlarmRefsOK { get; set; }


		/// <summary>
		/// Description for PortInfo
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string PortInfo { get; set; }


		/// <summary>
		/// Description for ReaderConfig
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string ReaderConfig { get; set; }


		/// <summary>
		/// Description for OpcNodeId
		/// </summary>
		[DataMember]
		public int? OpcNodeId { get; set; }


		/// <summary>
		/// Description for OpcDoorNodeId
		/// </summary>
		[DataMember]
		public int? OpcDoorNodeId { get; set; }

		/// <summary>
		/// Description for ApiDoorAccess
		/// </summary>
		[DataMember]
		public int? ApiDoorAccess { get; set; }


		/// <summary>
		/// Description for ChangedBy
		/// </summary>
		[DataMember]
		public string ChangedBy { get; set; }


		/// <summary>
		/// Description for ChangedDate
		/// </summary>
		[DataMember]
		public string ChangedDate { get; set; }


		/// <summary>
		/// Description for CreatedBy
		/// </summary>
		[DataMember]
		public string CreatedBy { get; set; }


		/// <summary>
		/// Description for CreatedDate
		/// </summary>
		[DataMember]
		public string CreatedDate { get; set; }


		#region navigation properties


		/// <summary>
		/// Navigation property for AccessGroups
		/// </summary>
		[DataMember(IsRequired = false)]
		public ICollection<VAdminAccessGroup> AccessGroups { get; set; }


		/// <summary>
		/// Navigation property for Functions
		/// </summary>
		[DataMember(IsRequired = false)]
		public ICollection<VAdminFunction> Functions { get; set; }


		/// <summary>
		/// Navigation property for ReaderAccess
		/// </summary>
		[DataMember(IsRequired = false)]
		public ICollection<VAdminReaderAccess> ReaderAccess { get; set; }
		#endregion navigation properties
	}
}
