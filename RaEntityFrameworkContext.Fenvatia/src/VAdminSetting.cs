using SystemResources;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminSettings
	/// </summary>
	[DataContract]
	[Table("VAdminSettings")]
	public class VAdminSetting : DbBase
	{
		/// <summary>
		/// Maps the VAdminSettings view, keyed by CompositeId, and passes RaTable.VSettings to
		/// DbBase. Name holds up to 50 characters and Setting up to 1000. RaSecurityGroups is
		/// NotMapped, so it is not stored in or loaded from the view, although it is still
		/// serialized.
		/// </summary>
		public VAdminSetting() : base(RaTable.VSettings)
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
		/// Description for Name
		/// </summary>
		[StringLength(50)]
		[DataMember]
		public string Name { get; set; }


		/// <summary>
		/// Description for Setting
		/// </summary>
		[StringLength(1000)]
		[DataMember]
		public string Setting { get; set; }


        /// <summary>
        /// Description for RaSecurityGroups
        /// </summary>
        [DataMember]
		[NotMapped]
		public override byte[] RaSecurityGroups { get; set; }

	}
}
