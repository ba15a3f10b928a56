/*
 * Response carrying one required DateTime, SystemTime, plus the inherited ResponseBase fields.
 * Either constructor may be used.
 */
using System;
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class SystemTimeResponse : ResponseBase
    {
        [DataMember(IsRequired = true)]
        public DateTime SystemTime { get; set; }

        public SystemTimeResponse() { }
        public SystemTimeResponse(string correlationId) : base(correlationId) { }
    }
}
