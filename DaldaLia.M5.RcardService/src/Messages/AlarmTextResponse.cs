/*
 * Response carrying an array of alarm text objects in AlarmTextRefs. Its only constructor takes
 * the correlation id.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmTextResponse : ResponseBase
    {
        [DataMember]
        public AlarmTextTransferObject[] AlarmTextRefs;

        public AlarmTextResponse(string id) : base(id)
        {
        }
    }
}
