/*
 * Scope of a domain query. An unset field defaults to All, the zero value.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public enum DomainRequestType
    {
        [EnumMember]
        All,
        [EnumMember]
        Single
    }
}
