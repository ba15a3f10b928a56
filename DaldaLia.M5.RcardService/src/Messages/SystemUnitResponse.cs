/*
 * Reply carrying an array of full unit objects; it can be built with or without a correlation id,
 * which is passed on to ResponseBase.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    public class SystemUnitResponse : ResponseBase
    {
        public SystemUnitResponse()
            : base()
        { }

        public SystemUnitResponse(string correlationId)
            : base(correlationId)
        {
        }

        [DataMember(IsRequired = true)]
        public UnitTransferObject[] Units;
    }
}
