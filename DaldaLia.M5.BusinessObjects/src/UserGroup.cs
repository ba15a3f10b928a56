/*
 * Holds one cardholder group's row as plain properties; RaSecurityGroups is kept as raw bytes,
 * apart from the RaSecurityField text.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A group of cardholders.
    /// </summary>
    public class UserGroup : BusinessObject
    {
        public int PkGroupNumber { get; set; }
        public string GroupName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string GroupData { get; set; }
    }
}
