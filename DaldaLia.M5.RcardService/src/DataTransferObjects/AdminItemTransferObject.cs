/*
 * Carries one admin item: integer keys, a code and a type, an update time, an ignore flag, a stamp
 * string and name strings for person, department, group and card. Every member is marked as a
 * required data member, so a payload missing any of them is rejected wherever those marks are
 * enforced.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class AdminItemTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)] public int id { get; set; }

        [DataMember(IsRequired = true)] public int ref_id { get; set; }

        [DataMember(IsRequired = true)] public int code { get; set; }

        [DataMember(IsRequired = true)] public System.DateTime updated { get; set; }

        [DataMember(IsRequired = true)] public int type { get; set; }

        [DataMember(IsRequired = true)] public bool ignore { get; set; }
                
        [DataMember(IsRequired = true)] public string RaStamp { get; set; }

        [DataMember(IsRequired = true)] public string FirstName { get; set; }

        [DataMember(IsRequired = true)] public string LastName { get; set; }

        [DataMember(IsRequired = true)] public string DepartmentName { get; set; }

        [DataMember(IsRequired = true)] public string GroupName { get; set; }

        [DataMember(IsRequired = true)] public string CardName { get; set; }
    }
}
