using SystemResources;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminReaderAccesses
	/// </summary>
	[DataContract]
	[Table("VAdminReaderAccess")]
	public class VAdminReaderAccess : DbBase
	{
		/// <summary>
		/// Maps the VAdminReaderAccess view and passes RaTable.VReaderAccess to DbBase. The key is
		/// the single int column CompositeId, so each view row must carry a distinct value there.
		/// If two rows shared one, Entity Framework would return them as the same entity.
		/// FkCardCounter, FkUnit and FkOfflineUnit are nullable, which makes the Card, Unit and
		/// OfflineUnit links optional. A row can therefore point at a unit, at an offline unit, or
		/// at neither. UnitType, AccessVersion and AccessBlocked are non-nullable ints, so NULL in
		/// those columns fails materialization. Name is limited to 30 characters.
		/// </summary>
		public VAdminReaderAccess() : base(RaTable.VReaderAccess)
        { }
		#region constructors
		#endregion constructors

		/// <summary>
		/// Description for Id
		/// </summary>
		[Key]
		[DataMember]
		[Column("CompositeId")]
		public override int Id { get; set; }

		/// <summary>
		/// Description for FkCardCounter
		/// </summary>
		[DataMember]
		public int? FkCardCounter { get; set; }


		/// <summary>
		/// Description for TimeZoneFk
		/// </summary>
		[DataMember]
		public int? TimeZoneFk { get; set; }


		/// <summary>
		/// Description for OfflineType
		/// </summary>
		[DataMember]
		public short? OfflineType { get; set; }


		/// <summary>
		/// Description for OfflineTimeLimit
		/// </summary>
		[DataMember]
		public int? OfflineTimeLimit { get; set; }


		/// <summary>
		/// Description for DoorOpenDisability
		/// </summary>
		[DataMember]
		public short? DoorOpenDisability { get; set; }


		/// <summary>
		/// Description for IconId
		/// </summary>
		[DataMember]
		public int? IconId { get; set; }


		/// <summary>
		/// Description for Name
		/// </summary>
		[StringLength(30)]
		[DataMember]
		public string Name { get; set; }


		/// <summary>
		/// Description for RaStamp
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string RaStamp { get; set; }



		/// <summary>
		/// Description for FkUnit
		/// </summary>
		[DataMember]
		public int? FkUnit { get; set; }


		/// <summary>
		/// Description for FkOfflineUnit
		/// </summary>
		[DataMember]
		public int? FkOfflineUnit { get; set; }

		/// <summary>
		/// Description for RaSystem
		/// </summary>
		[DataMember]
		public int? RaSystem { get; set; }


		/// <summary>
		/// Description for UnitType
		/// </summary>
		[DataMember]
		public int UnitType { get; set; }


		/// <summary>
		/// Description for AccessVersion
		/// </summary>
		[DataMember]
		public int AccessVersion { get; set; }

		/// <summary>
		/// Description for AccessBlocked
		/// </summary>
		[DataMember]
		public int AccessBlocked { get; set; }



		#region navigation properties

		/// <summary>
		/// Navigation property for Card
		/// </summary>
		[DataMember(IsRequired = false)]
		[ForeignKey("FkCardCounter")]
		public VAdminCard Card { get; set; }


		/// <summary>
		/// Navigation property for Unit
		/// </summary>
		[DataMember(IsRequired = false)]
		[ForeignKey("FkUnit")]
		public VAdminUnit Unit { get; set; }


		/// <summary>
		/// Navigation property for OfflineUnit
		/// </summary>
		[DataMember(IsRequired = false)]
		[ForeignKey("FkOfflineUnit")]
		public VAdminOfflineUnit OfflineUnit { get; set; }
		#endregion navigation properties

	}
}
