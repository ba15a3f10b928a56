/*
 * Scope of a central unit connection query. An unset field defaults to Domain, the zero value.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public enum CentralUnitConnectionRequestType
    {
        [EnumMember]
        Domain,
        [EnumMember]
        All,
        [EnumMember]
        Single
    }
}
