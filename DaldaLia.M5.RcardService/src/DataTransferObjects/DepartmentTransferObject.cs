/*
 * Contract for one department record: its number, its name, a department data text, and the stamp
 * and security fields.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class DepartmentTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public int PkDepartmentNumber { get; set; }
        [DataMember(IsRequired = true)] public string DepartmentName { get; set; }
        [DataMember(IsRequired = true)] public string RaStamp { get; set; }
        [DataMember(IsRequired = true)] public string RaSecurityField { get; set; }
        /// <summary>
        /// The security groups are raw bytes, while the neighbouring security field is a string.
        /// </summary>
        [DataMember(IsRequired = true)] public byte[] RaSecurityGroups { get; set; }
        [DataMember(IsRequired = true)] public string DepartmentData { get; set; }
    }
}
