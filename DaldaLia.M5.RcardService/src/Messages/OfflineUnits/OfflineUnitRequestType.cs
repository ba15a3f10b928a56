/*
 * Scope of an offline unit query. An unset field defaults to Domain, the zero value.
 */
using System;
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    [DataContract]
    public enum OfflineUnitRequestType
    {
        [EnumMember]
        Domain,
        [EnumMember]
        Single
    }
}
