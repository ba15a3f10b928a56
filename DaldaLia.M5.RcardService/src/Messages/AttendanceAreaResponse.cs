/*
 * Response returning an optional array of attendance area objects. The id constructor passes the
 * correlation id on to ResponseBase.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AttendanceAreaResponse:ResponseBase
    {
        [DataMember]
        public AttendanceAreaTransferObject[] AttendanceAreas;

        public AttendanceAreaResponse() { }

        public AttendanceAreaResponse(string correlationId) : base(correlationId) { }
    }
}
