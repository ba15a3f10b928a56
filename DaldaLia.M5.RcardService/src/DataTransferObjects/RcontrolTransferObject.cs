/*
 * Wraps one command object from the data access contract so it can be sent as a data contract.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.RaCliCommand;

namespace DaldaLia.M5.RcardService.DataTransferObjects {
	[DataContract]
	public class RcontrolTransferObject : TransferObject {
		[DataMember(IsRequired = true)] public AbstractRaCliCommand RaCliCommand {get; set;}
	}
}
