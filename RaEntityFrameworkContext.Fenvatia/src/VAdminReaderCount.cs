using SystemResources;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	/// <summary>
	/// Description for VAdminReaderCounts
	/// </summary>
	[DataContract]
	[Table("VAdminReaderCount")]
	public class VAdminReaderCount : DbBase
	{
		/// <summary>
		/// Maps the VAdminReaderCount view, keyed by CompositeId, and passes RaTable.VReaderCount
		/// to DbBase. FkCardCounter, MaxReaders and ReaderCount are non-nullable, so the view must
		/// never return NULL in them. RaSecurityGroups is NotMapped and is therefore never read
		/// from or written to the view. It is still a DataMember, so it travels in serialized
		/// payloads with whatever value was set in code.
		/// </summary>
		public VAdminReaderCount() : base(RaTable.VReaderCount)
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
		public int FkCardCounter { get; set; }


		/// <summary>
		/// Description for RaSystem
		/// </summary>
		[DataMember]
		public int? RaSystem { get; set; }


		/// <summary>
		/// Description for MaxReaders
		/// </summary>
		[DataMember]
		public int MaxReaders { get; set; }


		/// <summary>
		/// Description for ReaderCount
		/// </summary>
		[DataMember]
		public int ReaderCount { get; set; }


		/// <summary>
		/// Description for RaSecurityGroups
		/// </summary>
		[DataMember]
		[NotMapped]
		public override byte[] RaSecurityGroups { get; set; }

	}
}
