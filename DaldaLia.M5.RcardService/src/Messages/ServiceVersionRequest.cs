/*
 * Version query with no members of its own; only the RequestBase contents go on the wire.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ServiceVersionRequest : RequestBase
    {
        public ServiceVersionRequest()
            : base()
        {
        }
    }
}
