using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// There is no DataContract attribute here, so the DataMember marking has no effect on
    /// serialization.
    /// </summary>
    public class ServerInfoTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public string ServerInfo { get; set; }
    }
}
