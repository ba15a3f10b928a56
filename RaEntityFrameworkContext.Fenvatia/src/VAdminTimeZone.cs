using SystemResources;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminTimeZones
	/// </summary>
	[DataContract]
	[Table("VAdminTimeZones")]
	public class VAdminTimeZone : DbBase
	{
        /// <summary>
        /// Maps the VAdminTimeZones view and passes RaTable.VTimePer to DbBase. Id is bound to the
        /// Number column. String limits are ActiveDays 20, TimePeriods 300 and Times 1000
        /// characters. AllocStatus and RaSystem are non-nullable ints here, while the other views
        /// declare RaSystem as int?. A NULL in either column therefore fails when a time zone is
        /// loaded. RaSecurityGroups is capped at 32 bytes.
        /// </summary>
        public VAdminTimeZone() : base(RaTable.VTimePer)
        { }
        #region constructors
        #endregion constructors


        /// <summary>
        /// Description for Number
        /// </summary>
        [Key]
		[DataMember]
		[Column("Number")]
		public override int Id { get; set; }


		/// <summary>
		/// Description for Name
		/// </summary>
		[StringLength(30)]
		[DataMember]
		public string Name { get; set; }


		/// <summary>
		/// Description for ActiveDays
		/// </summary>
		[StringLength(20)]
		[DataMember]
		public string ActiveDays { get; set; }


		/// <summary>
		/// Description for Times
		/// </summary>
		[StringLength(1000)]
		[DataMember]
		public string Times { get; set; }


		/// <summary>
		/// Description for TimePeriods
		/// </summary>
		[StringLength(300)]
		[DataMember]
		public string TimePeriods { get; set; }


		/// <summary>
		/// Description for RaStamp
		/// </summary>
		[StringLength(100)]
		[DataMember]
		public string RaStamp { get; set; }


		/// <summary>
		/// Description for AllocStatus
		/// </summary>
		[DataMember]
		public int AllocStatus { get; set; }


		/// <summary>
		/// Description for RaSystem
		/// </summary>
		[DataMember]
		public int RaSystem { get; set; }


		/// <summary>
		/// Description for RaSecurityGroups
		/// </summary>
		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

	}
}
