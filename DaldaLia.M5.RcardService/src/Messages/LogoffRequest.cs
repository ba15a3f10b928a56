/*
 * Logoff request with no members of its own; everything it sends comes from RequestBase.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class LogoffRequest : RequestBase
    {
        public LogoffRequest()
            : base()
        {
        }
    }
}
