/*
 * Plain data holder for a department record; RaSecurityGroups is raw bytes and RaSecurityField
 * text, and neither is parsed here.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A department of cardholders.
    /// </summary>
    public class Department : BusinessObject
    {
        public int PkDepartmentNumber { get; set; }
        public string DepartmentName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string DepartmentData { get; set; }
    }
}
