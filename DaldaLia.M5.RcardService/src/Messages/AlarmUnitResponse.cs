/*
 * Response carrying unit transfer objects in Units, which the serializer requires to be present,
 * along with the inherited ResponseBase fields.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmUnitResponse:ResponseBase
    {
        [DataMember(IsRequired = true)]
        public UnitTransferObject[] Units;

        public AlarmUnitResponse() { }

        public AlarmUnitResponse(string correlationId) : base(correlationId) { }
    }
}
