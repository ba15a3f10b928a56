/*
 * Reply that returns a set of child objects; both constructors defer to ResponseBase, and the
 * correlation-id one forwards its id.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ChildrenResponse : ResponseBase
    {
        public ChildrenResponse()
            : base() { }

        public ChildrenResponse(string correlationId)
            : base(correlationId)
        {
        }

        /// <summary>
        /// Typed as the base TransferObject, so any subclass can appear here; the array is required
        /// on the wire.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public TransferObject[] Children { get; set; }
    }
}
