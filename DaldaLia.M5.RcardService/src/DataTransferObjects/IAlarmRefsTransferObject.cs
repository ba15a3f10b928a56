/*
 * Row-shaped alarm reference: key, type, zone, unit and its I/O number, in/out kind, alarm address
 * and options text.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Unlike the other types in this folder, it derives from no TransferObject base.
    /// </summary>
    public class IAlarmRefsTransferObject
    {
        [DataMember(IsRequired = true)] public int PkNumber { get; set; }
        [DataMember(IsRequired = true)] public int Type { get; set; }
        [DataMember(IsRequired = true)] public int FkZone { get; set; }
        [DataMember(IsRequired = true)] public int FkUnit { get; set; }
        [DataMember(IsRequired = true)] public int UnitIONumber { get; set; }
        [DataMember(IsRequired = true)] public int FkInOutType { get; set; }
        [DataMember(IsRequired = true)] public int AlarmAddress { get; set; }
        [DataMember(IsRequired = true)] public string Options { get; set; }
    }
}
