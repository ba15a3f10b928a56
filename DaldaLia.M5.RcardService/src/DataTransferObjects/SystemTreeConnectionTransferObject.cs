/*
 * Places a connection in the system tree by giving its id, its name and the id of the system it
 * belongs to.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class SystemTreeConnectionTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public int ConnectionId { get; set; }
        [DataMember(IsRequired = true)] public string Name { get; set; }
        [DataMember(IsRequired = true)] public int SystemId { get; set; }
    }
}
