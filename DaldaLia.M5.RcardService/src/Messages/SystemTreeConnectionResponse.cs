/*
 * Response holding an optional array of system tree connection objects, created through the
 * constructor that takes the correlation id.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class SystemTreeConnectionResponse : ResponseBase
    {
        [DataMember]
        public SystemTreeConnectionTransferObject[] SystemTreeConnections;

        public SystemTreeConnectionResponse(string correlationId) : base(correlationId) { }
    }
}
